/*
 * Narrows service categories to those that some non-empty ServiceCategoryDataAccessLevel allows.
 * Each level becomes a condition that is true by default. When ServiceCategoryAccessLevel is set,
 * the condition requires AnyServiceCategory or the category's Id in AllowedServiceCategories. The
 * levels' conditions are combined with Or.
 */
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Utilities.Extensions;
using System.Linq.Expressions;

namespace Pelbefen.Domain.Specifications.ServiceCategory
{
    public class ServiceCategoryAccessibleSpecification : Utilities.Specifications.Specification<ServiceCategoryEF>
    {
        public ServiceCategoryAccessibleSpecification(List<ServiceCategoryDataAccessLevel> accessLevels)
        {
            this.accessLevels = accessLevels;
        }

        private List<ServiceCategoryDataAccessLevel> accessLevels;

        public override Expression<Func<ServiceCategoryEF, bool>> ToExpression()
        {
            Expression<Func<ServiceCategoryEF, bool>>? expression = null;
            // Levels for which IsEmpty returns true add no condition, so they neither grant nor
            // block anything.
            foreach (var a in accessLevels.Where(x => !x.IsEmpty()))
            {
                Expression<Func<ServiceCategoryEF, bool>> internalExpression = asset => true;
                var level = a.ServiceCategoryAccessLevel;
                if (level != null)
                {
                    internalExpression = internalExpression.And(x =>
                       level.AnyServiceCategory || level.AllowedServiceCategories.Contains(x.Id)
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
                // Reached only when the list is empty or every level in it is empty, so no
                // category is visible.
                return (asset => false);
            }
            return expression;
        }
    }
}
