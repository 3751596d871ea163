/*
 * Reuses BasicDataAccessLevel's single parameter slot and its empty test, adding only a type list
 * that holds DatabaseConnectionDataAccessLevel.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using System;
using System.Collections.Generic;

namespace Pelbefen.Domain.Entities.AccessLevels.Levels
{
    public class DatabaseConnectionDataAccessLevel : BasicDataAccessLevel
    {
        /// <summary>
        /// new System.Guid() is the default Guid, the same user id that BasicDataAccessLevel's
        /// parameterless constructor passes.
        /// </summary>
        public DatabaseConnectionDataAccessLevel() : base(new System.Guid()) { }

        public DatabaseConnectionDataAccessLevel(Guid userId) : base(userId) { }

        public static List<DataAccessLevelType> GetAccessLevelTypes()
        {
            return new List<DataAccessLevelType>
            {
                DataAccessLevelType.DatabaseConnectionDataAccessLevel
            };
        }
    }
}
