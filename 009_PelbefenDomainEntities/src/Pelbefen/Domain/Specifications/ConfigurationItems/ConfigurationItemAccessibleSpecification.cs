/*
 * Builds a filter expression over configuration items from the caller's access levels. Each
 * non-empty level contributes its type, organizational structure and organization conditions
 * joined with And, and the levels are joined with Or, so an item is visible when any single level
 * fully accepts it. For example, one level allowing type T1 and another allowing structure S1
 * yield (type in {T1}) Or (structure in {S1}). An item of type T1 in some other structure
 * therefore still passes.
 */
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Utilities.Specifications;
using System.Linq.Expressions;

namespace Pelbefen.Domain.Specifications.ConfigurationItems
{
    public class ConfigurationItemAccessibleSpecification : Specification<ConfigurationItemEF>
    {
        /// <summary>
        /// Relation type code that the MyOrganization check requires on the linking relation.
        /// </summary>
        private static readonly Guid CIRelation_Uses_IsUsedBy = new("34d8c084-0ff0-455f-b79e-75c4901698cd");

        private readonly List<ConfigurationItemDataAccessLevel> accessLevels;

        public ConfigurationItemAccessibleSpecification(List<ConfigurationItemDataAccessLevel> accessLevels)
        {
            this.accessLevels = accessLevels;
        }

        public override Expression<Func<ConfigurationItemEF, bool>> ToExpression()
        {
            Expression<Func<ConfigurationItemEF, bool>>? expression = null;

            foreach (var accessLevel in accessLevels.Where(x => !x.IsEmpty()))
            {
                // Seeded with true so a level whose parameter sets are all null grants every item.
                Expression<Func<ConfigurationItemEF, bool>> ava = ci => true;

                ConfigurationItemWithTypeDataAccessLevelParams? typeLevel = accessLevel.TypeAccessLevel;
                if (typeLevel is not null)
                {
                    // AnyConfigurationItemType bypasses the type list entirely.
                    ava = ava.And(x => typeLevel.AnyConfigurationItemType || typeLevel.AllowedConfigurationItemTypes.Contains(x.CITypeId));
                }

                ConfigurationItemWithOrganizationalStructureDataAccessLevelParams? orgLevel = accessLevel.OrganizationalStructureAccessLevel;
                if (orgLevel is not null)
                {
                    // There is no "any" flag here: a present structure level always restricts
                    // items to the listed structures.
                    ava = ava.And(x => orgLevel.AllowedOrganizationalStructures.Contains(x.OrganizationalStructureId!.Value));
                }

                ConfigurationItemWithOrganizationDataAccessLevelParams? organizationLevel = accessLevel.OrganizationAccessLevel;
                if (organizationLevel is not null)
                {
                    // AnyOrganization accepts all items; otherwise MyOrganization needs an enabled
                    // relation whose parent item belongs to one of the user's organizations and
                    // whose type carries the code above. With both flags false, the level matches
                    // nothing.
                    ava = ava.And(x =>
                        (organizationLevel.AnyOrganization) ||
                        (organizationLevel.MyOrganization &&
                            x.ConfigurationItemRelationChildConfigurationItem.Any(y => !y.Disabled &&
                                accessLevel.UserOrganizations.Contains(y.ParentConfigurationItem.OrganizationId!.Value) &&
                                y.ConfigurationItemRelationType.SystemRelationCode == CIRelation_Uses_IsUsedBy
                            )
                        )
                    );
                }

                if (expression is null)
                {
                    expression = ava;
                }
                else
                {
                    expression = expression.Or(ava);
                }
            }

            // An empty list, or one holding only empty levels, denies every item.
            return expression ?? (ci => false);
        }
    }
}
