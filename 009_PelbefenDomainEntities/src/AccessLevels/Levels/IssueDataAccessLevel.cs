/*
 * Describes issue access as sixteen optional parameter slots. They cover category, cost center,
 * assignee group, assignee, the reporter's organization, location, department, company, location
 * structure and organizational unit, and also subordinate, user, user group member, type, priority
 * and status. Each slot pairs with one DataAccessLevelType returned by GetAccessLevelTypes, and
 * IsEmpty checks all sixteen for null. The level stays empty until at least one slot is set.
 */
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using System.Collections.Generic;

namespace Pelbefen.Domain.Entities.AccessLevels.Levels
{
    public class IssueDataAccessLevel : DataAccessLevel
    {
        public IssueDataAccessLevel(System.Guid userId) : base(userId)
        {
            
        }
        public IssueWithCategoriesDataAccessLevelParams CategoryAccessLevel { get; set; }
        public IssueWithCostCentersDataAccessLevelParams CostCenterAccessLevel { get; set; }
        public IssueWithAssigneeGroupDataAccessLevelParams AssigneGroupAccessLevel { get; set; }
        public IssueWithAssigneeDataAccessLevelParams AssigneAccessLevel { get; set; }
        /// <summary>
        /// Paired with IssueWithOrganizationDataAccessLevel in the type list; the property name
        /// carries "Reporter" and the enum value does not.
        /// </summary>
        public IssueWithOrganizationsDataAccessLevelParams ReporterOrganizationAccessLevel { get; set; }
        public IssueWithReporterLocationDataAccessLevelParams ReporterLocationAccessLevel { get; set; }
        public IssueWithReporterDepartmentDataAccessLevelParams ReporterDepartmentAccessLevel { get; set; }
        public IssueWithReporterCompanyDataAccessLevelParams ReporterCompanyAccessLevel { get; set; }
        public IssueWithReporterLocationStructureDataAccessLevelParams ReporterLocationStructureAccessLevel { get; set; }
        public IssueWithReporterOrganizationalUnitDataAccessLevelParams ReporterOrganizationalUnitAccessLevel { get; set; }
        public IssueWithSubordinateDataAccessLevelParams SubordinateAccessLevel { get; set; }
        /// <summary>
        /// Typed as IssueWithUserDataAccessLevelParams, which is a different type from the
        /// IssueWithUserDataAccessLevel class in this folder.
        /// </summary>
        public IssueWithUserDataAccessLevelParams UserAccessLevel { get; set; }
        public IssueWithUserGroupMemberDataAccessLevelParams UserGroupMemberAccessLevel { get; set; }
        public IssueWithTypesDataAccessLevelParams TypesAccessLevel { get; set; }
        public IssueWithPrioritiesDataAccessLevelParams PrioritiesAccessLevel { get; set; }
        public IssueWithStatusesDataAccessLevelParams StatusesAccessLevel { get; set; }

        /// <summary>
        /// Builds a new list on each call. Its order differs from both the property order and the
        /// IsEmpty order: here user comes before subordinate. Plural property names such as
        /// TypesAccessLevel map to singular values such as IssueWithTypeDataAccessLevel. When
        /// adding a slot, add a property, a type here and a null check in IsEmpty together.
        /// </summary>
        public static List<DataAccessLevelType> GetAccessLevelTypes()
        {
            return new List<DataAccessLevelType>
            {
                DataAccessLevelType.IssueWithCategoryDataAccessLevel,
                DataAccessLevelType.IssueWithCostCenterDataAccessLevel,
                DataAccessLevelType.IssueWithAssigneeGroupDataAccessLevel,
                DataAccessLevelType.IssueWithAssigneeDataAccessLevel,
                DataAccessLevelType.IssueWithOrganizationDataAccessLevel,
                DataAccessLevelType.IssueWithReporterLocationDataAccessLevel,
                DataAccessLevelType.IssueWithReporterDepartmentDataAccessLevel,
                DataAccessLevelType.IssueWithReporterCompanyDataAccessLevel,
                DataAccessLevelType.IssueWithReporterLocationStructureDataAccessLevel,
                DataAccessLevelType.IssueWithReporterOrganizationalUnitDataAccessLevel,
                DataAccessLevelType.IssueWithUserDataAccessLevel,
                DataAccessLevelType.IssueWithSubordinateDataAccessLevel,
                DataAccessLevelType.IssueWithUserGroupMemberDataAccessLevel,
                DataAccessLevelType.IssueWithTypeDataAccessLevel,
                DataAccessLevelType.IssueWithPriorityDataAccessLevel,
                DataAccessLevelType.IssueWithStatusDataAccessLevel
            };
        }

        /// <summary>
        /// Has sixteen conditions, one per property, in a third order. A property left out of this
        /// check would cause a level holding only that slot to be reported as empty.
        /// </summary>
        public override bool IsEmpty()
        {
            return CategoryAccessLevel == null &&
                   CostCenterAccessLevel == null &&
                   AssigneGroupAccessLevel == null &&
                   AssigneAccessLevel == null &&
                   ReporterOrganizationAccessLevel == null &&
                   SubordinateAccessLevel == null &&
                   UserAccessLevel == null &&
                   UserGroupMemberAccessLevel == null &&
                   ReporterLocationAccessLevel == null &&
                   ReporterDepartmentAccessLevel == null &&
                   ReporterCompanyAccessLevel == null &&
                   ReporterLocationStructureAccessLevel == null && 
                   ReporterOrganizationalUnitAccessLevel == null &&
                   TypesAccessLevel == null &&
                   PrioritiesAccessLevel == null &&
                   StatusesAccessLevel == null;
        }
    }
}
