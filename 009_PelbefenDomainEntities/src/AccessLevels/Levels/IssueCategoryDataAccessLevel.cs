/*
 * Holds one optional slot for issue category access, matched to the single
 * IssueCategoryDataAccessLevel type; IsEmpty is true while that slot is null.
 */
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using System.Collections.Generic;

namespace Pelbefen.Domain.Entities.AccessLevels.Levels
{
    public class IssueCategoryDataAccessLevel : DataAccessLevel
    {
        public IssueCategoryDataAccessLevel(System.Guid userId) : base(userId)
        {
            
        }
        public IssueCategoryDataAccessLevelParams IssueCategoryAccessLevel { get; set; }

        /// <summary>
        /// Returns a fresh single-entry list on every call, so callers may modify it.
        /// </summary>
        public static List<DataAccessLevelType> GetAccessLevelTypes()
        {
            return new List<DataAccessLevelType>
            {
                DataAccessLevelType.IssueCategoryDataAccessLevel
            };
        }

        public override bool IsEmpty()
        {
            return IssueCategoryAccessLevel == null;
        }
    }
}
