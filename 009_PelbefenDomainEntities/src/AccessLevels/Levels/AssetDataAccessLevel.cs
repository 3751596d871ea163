/*
 * Describes a user's access to assets as six optional parameter slots, each tied to one
 * DataAccessLevelType returned by GetAccessLevelTypes. A slot left null adds nothing, and IsEmpty
 * reports whether every slot is null. The user id goes to the DataAccessLevel base.
 */
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using System.Collections.Generic;

namespace Pelbefen.Domain.Entities.AccessLevels.Levels
{
    public class AssetDataAccessLevel : DataAccessLevel
    {
        public AssetDataAccessLevel(System.Guid userId) : base(userId)
        {
            
        }
        public AssetWithTypeDataAccessLevelParams TypeAccessLevel { get; set; }

        public AssetWithOrganizationalStructureDataAccessLevelParams OrganizationalStructureAccessLevel { get; set; }
        public AssetWithLocationStructureDataAccessLevelParams LocationStructureAccessLevel { get; set; }

        public AssetWithSubordinateDataAccessLevelParams SubordinateAccessLevel { get; set; }

        public AssetWithUserDataAccessLevelParams UserAccessLevel { get; set; }

        public AssetWithOrganizationDataAccessLevelParams OrganizationAccessLevel { get; set; }

        /// <summary>
        /// Builds a new list on every call, so a caller can change the result without touching
        /// other callers. The six types appear in a different order from the properties, so entries
        /// cannot be paired with properties by position.
        /// </summary>
        public static List<DataAccessLevelType> GetAccessLevelTypes()
        {
            return new List<DataAccessLevelType>
            {
                DataAccessLevelType.AssetWithUserDataAccessLevel,
                DataAccessLevelType.AssetWithOrganizationDataAccessLevel,
                DataAccessLevelType.AssetWithTypeDataAccessLevel,
                DataAccessLevelType.AssetWithOrganizationalStructure,
                DataAccessLevelType.AssetWithLocationStructure,
                DataAccessLevelType.AssetWithSubordinate

            };
        }

        /// <summary>
        /// True only when all six slots are null; setting any one of them makes the level
        /// non-empty.
        /// </summary>
        public override bool IsEmpty()
        {
            return TypeAccessLevel == null && 
                   OrganizationalStructureAccessLevel == null && 
                   LocationStructureAccessLevel == null && 
                   SubordinateAccessLevel == null &&
                   UserAccessLevel == null &&
                   OrganizationAccessLevel == null;
        }
    }
}
