/*
 * Describes document access through five optional slots (subordinate, type, user, department,
 * organizational unit), each matched to one DataAccessLevelType from GetAccessLevelTypes. A null
 * slot contributes nothing, and IsEmpty is true only when all five are null.
 */
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using System.Collections.Generic;

namespace Pelbefen.Domain.Entities.AccessLevels.Levels
{
    public class DocumentDataAccessLevel : DataAccessLevel
    {
        public DocumentDataAccessLevel(System.Guid userId) : base(userId)
        {
            
        }
        public DocumentWithSubordinateDataAccessLevelParams SubordinateAccessLevel { get; set; }
        public DocumentWithTypeDataAccessLevelParams TypeAccessLevel { get; set; }
        public DocumentWithUserDataAccessLevelParams UserAccessLevel { get; set; }
        public DocumentWithDepartmentDataAccessLevelParams DepartmentAccessLevel { get; set; }
        public DocumentWithOrganizationalUnitDataAccessLevelParams OrganizationalUnitAccessLevel { get; set; }

        /// <summary>
        /// Builds a fresh list on each call. It starts with the user type while the properties
        /// start with subordinate, so entries and properties do not line up by index.
        /// </summary>
        public static List<DataAccessLevelType> GetAccessLevelTypes()
        {
            return new List<DataAccessLevelType>
            {
                DataAccessLevelType.DocumentWithUserDataAccessLevel,
                DataAccessLevelType.DocumentWithSubordinateDataAccessLevel,
                DataAccessLevelType.DocumentWithTypeDataAccessLevel,
                DataAccessLevelType.DocumentWithDepartmentDataAccessLevel,
                DataAccessLevelType.DocumentWithOrganizationalUnitDataAccessLevel
            };
        }

        /// <summary>
        /// Any single non-null slot makes this return false.
        /// </summary>
        public override bool IsEmpty()
        {
            return SubordinateAccessLevel == null && 
                   TypeAccessLevel == null && 
                   UserAccessLevel == null &&
                   DepartmentAccessLevel == null &&
                   OrganizationalUnitAccessLevel == null;
        }
    }
}
