/*
 * Holds one optional parameter slot for configuration item type access, tied to the single
 * ConfigurationItemTypeDataAccessLevel type. The level is empty while that slot is null.
 */
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using System.Collections.Generic;

namespace Pelbefen.Domain.Entities.AccessLevels.Levels
{
    public class ConfigurationItemTypeDataAccessLevel : DataAccessLevel
    {
        public ConfigurationItemTypeDataAccessLevel(System.Guid userId) : base(userId)
        {
        }
        public ConfigurationItemTypeDataAccessLevelParams ConfigurationItemTypeAccessLevel { get; set; }

        /// <summary>
        /// Creates a fresh single-entry list each time, so callers may change it freely.
        /// </summary>
        public static List<DataAccessLevelType> GetAccessLevelTypes()
        {
            return new List<DataAccessLevelType>
            {
                DataAccessLevelType.ConfigurationItemTypeDataAccessLevel
            };
        }

        public override bool IsEmpty()
        {
            return ConfigurationItemTypeAccessLevel == null;
        }
    }
}
