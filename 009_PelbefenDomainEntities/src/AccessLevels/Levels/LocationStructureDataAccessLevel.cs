/*
 * Holds one optional slot for location structure access, mapped to the single
 * LocationUnitDataAccessLevel type; IsEmpty is true while that slot is null.
 */
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using System.Collections.Generic;

namespace Pelbefen.Domain.Entities.AccessLevels.Levels
{
    public class LocationStructureDataAccessLevel : DataAccessLevel
    {
        public LocationStructureDataAccessLevel(System.Guid userId) : base(userId)
        {
            
        }
        /// <summary>
        /// Inside this class the simple name DataAccessLevel resolves to this property rather than
        /// to the base type, as it does in IsEmpty.
        /// </summary>
        public LocationStructureDataAccessLevelParams DataAccessLevel { get; set; }

        public static List<DataAccessLevelType> GetAccessLevelTypes()
        {
            return new List<DataAccessLevelType>
            {
                DataAccessLevelType.LocationUnitDataAccessLevel
            };
        }

        public override bool IsEmpty()
        {
            return DataAccessLevel == null;
        }
    }
}
