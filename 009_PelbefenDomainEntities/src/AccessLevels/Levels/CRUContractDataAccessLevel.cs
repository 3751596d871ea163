/*
 * Describes access to CRUContract data through three optional slots (department, location,
 * organizational unit), each matched to a DataAccessLevelType listed by GetAccessLevelTypes.
 * IsEmpty is true only while all three are null, so one set slot is enough for the level to apply.
 */
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using System.Collections.Generic;

namespace Pelbefen.Domain.Entities.AccessLevels.Levels
{
    public class CRUContractDataAccessLevel : DataAccessLevel
    {
        public CRUContractDataAccessLevel(System.Guid userId) : base(userId)
        {

        }
        public CRUContractWithDepartmentDataAccessLevelParams DepartmentAccessLevel { get; set; }
        public CRUContractWithLocationDataAccessLevelParams LocationDataAccessLevel { get; set; }
        public CRUContractWithOrganizationalUnitDataAccessLevelParams OrganizationalUnitAccessLevel { get; set; }

        /// <summary>
        /// Builds a new list per call. Its order is department, organizational unit, location,
        /// which does not follow the property order, so entries cannot be paired with properties by
        /// index.
        /// </summary>
        public static List<DataAccessLevelType> GetAccessLevelTypes()
        {
            return new List<DataAccessLevelType>
            {
                DataAccessLevelType.CRUContractWithDepartmentDataAccessLevel,
                DataAccessLevelType.CRUContractWithOrganizationalUnitDataAccessLevel,
                DataAccessLevelType.CRUContractWithLocationDataAccessLevel,
            };
        }

        public override bool IsEmpty()
        {
            return DepartmentAccessLevel == null && 
                   LocationDataAccessLevel == null && 
                   OrganizationalUnitAccessLevel == null;
        }
    }
}
