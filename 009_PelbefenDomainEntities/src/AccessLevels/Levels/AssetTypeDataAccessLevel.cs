/*
 * Holds one optional parameter slot for asset type access, mapped to the single
 * AssetTypeDataAccessLevel type; IsEmpty is true while that slot is null.
 */
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using System.Collections.Generic;

namespace Pelbefen.Domain.Entities.AccessLevels.Levels
{
    public class AssetTypeDataAccessLevel : DataAccessLevel
    {
        public AssetTypeDataAccessLevel(System.Guid userId) : base(userId)
        {
            
        }
        public AssetTypeDataAccessLevelParams AssetTypeAccessLevel { get; set; }

        /// <summary>
        /// Returns a fresh one-element list on each call, so a caller may modify it freely.
        /// </summary>
        public static List<DataAccessLevelType> GetAccessLevelTypes()
        {
            return new List<DataAccessLevelType>
            {
                DataAccessLevelType.AssetTypeDataAccessLevel

            };
        }

        public override bool IsEmpty()
        {
            return AssetTypeAccessLevel == null;
        }
    }
}
