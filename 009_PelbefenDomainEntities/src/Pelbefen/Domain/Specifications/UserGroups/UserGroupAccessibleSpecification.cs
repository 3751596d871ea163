/*
 * Limits user groups to those that some non-empty UserGroupDataAccessLevel grants. A level's
 * condition starts at true and is narrowed by an id rule and an organizational-unit rule, each
 * applied only when present. Both rules must hold within one level, while separate levels are
 * joined with Or. An empty set of levels yields a filter that matches nothing.
 */
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Utilities.Extensions;
using System.Linq.Expressions;

namespace Pelbefen.Domain.Specifications.UserGroups
{
    public class UserGroupAccessibleSpecification : Utilities.Specifications.Specification<UserGroupEF>
    {
        private List<UserGroupDataAccessLevel> accessLevels;

        public UserGroupAccessibleSpecification(List<UserGroupDataAccessLevel> accessLevels)
        {
            this.accessLevels = accessLevels;
        }

        public override Expression<Func<UserGroupEF, bool>> ToExpression()
        {
            Expression<Func<UserGroupEF, bool>>? expression = null;
            foreach (var a in accessLevels.Where(x => !x.IsEmpty()))
            {
                Expression<Func<UserGroupEF, bool>> internalExpression = gr => true;
                var level = a.UserGroupAccessLevel;
                if (level != null)
                {
                    // When AnyUserGroup is true, this rule passes for all groups; otherwise the
                    // group's Id must be in AlloweUserGroups.
                    internalExpression = internalExpression.And(x =>
                       level.AnyUserGroup || level.AlloweUserGroups.Contains(x.Id)
                       );
                }
                var OuLevel = a.UserGroupFromOrganizationalUnitAccessLevel;
                if (OuLevel != null)
                {
                    // For example, a level that allows any group but only unit U keeps just the
                    // groups whose OrganizationalStructureId is U.
                    internalExpression = internalExpression.And(x =>
                       OuLevel.AllowedOrganizationalUnits.Contains(x.OrganizationalStructureId!.Value)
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
                return (gr => false);
            }
            return expression;
        }
    }
}
