/*
 * Builds a filter expression over relations between configuration items from the caller's access
 * levels. Each non-empty level joins its type, subordinate, user and issue conditions with And,
 * and the levels are joined with Or, so a relation is visible when one level accepts it entirely.
 * Most conditions look at both endpoints, the child and the parent item, and accept when either
 * side qualifies. The user condition is itself an Or of optional alternatives, assembled before it
 * is added to the level.
 */
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Utilities.Specifications;
using System.Linq.Expressions;
using Pelbefen.Shared;

namespace Pelbefen.Domain.Specifications.ConfigurationItems
{
    public class ConfigurationItemRelationAccessibleSpecification : Specification<ConfigurationItemRelationEF>
    {
        private readonly List<ConfigurationItemRelationDataAccessLevel> accessLevels;

        public ConfigurationItemRelationAccessibleSpecification(List<ConfigurationItemRelationDataAccessLevel> accessLevels)
        {
            this.accessLevels = accessLevels;
        }

        public override Expression<Func<ConfigurationItemRelationEF, bool>> ToExpression()
        {
            Expression<Func<ConfigurationItemRelationEF, bool>>? expression = null;

            foreach (var accessLevel in accessLevels.Where(x => !x.IsEmpty()))
            {
                Expression<Func<ConfigurationItemRelationEF, bool>> ava = ci => true;

                ConfigurationItemRelationWithTypeDataAccessLevelParams? typeLevel = accessLevel.TypeAccessLevel;
                if (typeLevel is not null)
                {
                    // AnyRelationType bypasses the type list.
                    ava = ava.And(x => typeLevel.AnyRelationType || typeLevel.AllowedRelationTypes.Contains(x.ConfigurationItemRelationTypeId));
                }

                ConfigurationItemRelationWithSubordinateDataAccessLevelParams? subLevel = accessLevel.SubordinateAccessLevel;
                if (subLevel is not null)
                {
                    // Accepts when the person behind either endpoint has an organization link
                    // whose manager is the user or whose manager group is one of the user's
                    // groups.
                    ava = ava.And(x =>
                        x.ChildConfigurationItem.Person.OrganizationPerson.Any(op => op.ManagerId == accessLevel.UserId || subLevel.UserGroupIds.Contains(op.ManagerGroupId!.Value)) ||
                        x.ParentConfigurationItem.Person.OrganizationPerson.Any(op => op.ManagerId == accessLevel.UserId || subLevel.UserGroupIds.Contains(op.ManagerGroupId!.Value))
                    );
                }

                ConfigurationItemRelationWithUserDataAccessLevelParams? userLevel = accessLevel.UserAccessLevel;
                if (userLevel is not null)
                {
                    // Seeded with false so each enabled alternative widens it; if the user level
                    // enables no alternative, this stays false and the level matches no relation.
                    Expression<Func<ConfigurationItemRelationEF, bool>> combindedUserLevelAccess = ci => false;

                    if (userLevel.ConnectedToUser)
                    {
                        // ConnectedToUser is already known true here; the real test is that the
                        // person of either endpoint is the user.
                        combindedUserLevelAccess = combindedUserLevelAccess.Or(x =>
                            userLevel.ConnectedToUser && (x.ChildConfigurationItem.PersonId == accessLevel.UserId || x.ParentConfigurationItem.PersonId == accessLevel.UserId)
                        );
                    }

                    if (userLevel.ConnectedToUserFromOrganizationalUnits.Any())
                    {
                        // Duplicates are removed and ids cast to Guid? so Contains compares
                        // directly with the nullable OrganizationalStructureId column.
                        var ous = userLevel.ConnectedToUserFromOrganizationalUnits.Distinct().Select(x => (Guid?)x).ToList();

                        combindedUserLevelAccess = combindedUserLevelAccess.Or(x =>
                            x.ChildConfigurationItem.Person.OrganizationPerson.Any(op => ous.Contains(op.OrganizationalStructureId)) ||
                            x.ParentConfigurationItem.Person.OrganizationPerson.Any(op => ous.Contains(op.OrganizationalStructureId))
                        );
                    }

                    // With a non-empty ConnectedToMeWithRelationTypes only those relation types
                    // count; with an empty list any type does.
                    if (userLevel.ConnectedToMeWithAnyRelationTypes)
                    {
                        if (userLevel.ConnectedToMeWithRelationTypes.Any())
                        {
                            // Accepts when either endpoint is the child in an enabled relation
                            // whose parent item is the user's person and whose type is listed.
                            combindedUserLevelAccess = combindedUserLevelAccess.Or(x =>
                                x.ChildConfigurationItem.ConfigurationItemRelationChildConfigurationItem.Any(r => r.Disabled == false && r.ParentConfigurationItem.PersonId == accessLevel.UserId && userLevel.ConnectedToMeWithRelationTypes.Contains(r.ConfigurationItemRelationTypeId)) ||
                                x.ParentConfigurationItem.ConfigurationItemRelationChildConfigurationItem.Any(r => r.Disabled == false && r.ParentConfigurationItem.PersonId == accessLevel.UserId && userLevel.ConnectedToMeWithRelationTypes.Contains(r.ConfigurationItemRelationTypeId))
                            );
                        }
                        else
                        {
                            // Same test as the branch above, without the relation type
                            // restriction.
                            combindedUserLevelAccess = combindedUserLevelAccess.Or(x =>
                                x.ChildConfigurationItem.ConfigurationItemRelationChildConfigurationItem.Any(r => r.Disabled == false && r.ParentConfigurationItem.PersonId == accessLevel.UserId) ||
                                x.ParentConfigurationItem.ConfigurationItemRelationChildConfigurationItem.Any(r => r.Disabled == false && r.ParentConfigurationItem.PersonId == accessLevel.UserId)
                            );
                        }
                    }

                    // The gathered alternatives become one more required condition of this level.
                    ava = ava.And(combindedUserLevelAccess);
                }

                ConfigurationItemRelationWithIssueDataAccessLevelParams? issueLevel = accessLevel.IssueAccessLevel;
                if (issueLevel is not null)
                {
                    // Checks both the issue that created the relation and the one that disabled
                    // it; the user must be author or reporter of either, with the matching flag
                    // set, otherwise the level rejects the relation.
                    ava = ava.And(x =>
                        (issueLevel.UserAsAuthor && (x.CreatingIssueRelation.Issue.AuthorId == accessLevel.UserId || x.DisablingIssueRelation.Issue.AuthorId == accessLevel.UserId)) ||
                        (issueLevel.UserAsReporter && (x.CreatingIssueRelation.Issue.ReporterId == accessLevel.UserId || x.DisablingIssueRelation.Issue.ReporterId == accessLevel.UserId))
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

            // No non-empty level means no relation is accessible.
            return expression ?? (ci => false);
        }
    }
}
