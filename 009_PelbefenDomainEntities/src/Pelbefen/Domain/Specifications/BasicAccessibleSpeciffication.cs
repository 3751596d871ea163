/*
 * Builds a filter expression over HorizonEntityBase entities from a set of access levels, and an
 * entity passes if any non-empty level allows it. Each level yields an expression that starts at
 * true and is narrowed by its BasicParameters. The level expressions are joined with Or, and when
 * there is no usable level nothing matches.
 */
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Utilities.Extensions;
using System.Linq.Expressions;

namespace Pelbefen.Domain.Specifications
{
    public class BasicAccessibleSpeciffication<TDomainObject> : Utilities.Specifications.Specification<TDomainObject> where TDomainObject : HorizonEntityBase
    {
        private IEnumerable<BasicDataAccessLevel> accessLevels;

        public BasicAccessibleSpeciffication(IEnumerable<BasicDataAccessLevel> accessLevels)
        {
            this.accessLevels = accessLevels;
        }

        /// <summary>
        /// With levels L1 (AnyObject false, ids {A}) and L2 (ids {B}), the result accepts ids A or
        /// B. A non-empty level with null BasicParameters stays at true and accepts every entity.
        /// </summary>
        public override Expression<Func<TDomainObject, bool>> ToExpression()
        {
            Expression<Func<TDomainObject, bool>>? expression = null;
            foreach (var a in accessLevels.Where(x => !x.IsEmpty()))
            {
                Expression<Func<TDomainObject, bool>> internalExpression = _ => true;
                var parameters = a.BasicParameters;
                if (parameters != null) { 
                    internalExpression = internalExpression.And(x => 
                    parameters.AnyObject
                    || parameters.AllowedObjectIds.Contains(x.Id)
                    );
                }

                if (expression == null)
                {
                    expression = internalExpression;
                }
                else
                {
                    expression = expression.Or(internalExpression);
                }

            }

            if (expression == null)
            {
                return (_ => false);
            }
            return expression;
        }
    }
}
