/*
 * Reuses BasicDataAccessLevel's single parameter slot and its empty test, adding only a type list
 * that holds DomainControllerDataAccessLevel.
 */
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using System;
using System.Collections.Generic;

namespace Pelbefen.Domain.Entities.AccessLevels.Levels

{
    public class DomainControllerDataAccessLevel : BasicDataAccessLevel
    {
        /// <summary>
        /// new System.Guid() is the default Guid, the same user id that BasicDataAccessLevel's
        /// parameterless constructor passes.
        /// </summary>
        public DomainControllerDataAccessLevel() : base(new System.Guid()) { }

        public DomainControllerDataAccessLevel(Guid userId) : base(userId) { }

        public static List<DataAccessLevelType> GetAccessLevelTypes()
        {
            return new List<DataAccessLevelType>
            {
                DataAccessLevelType.DomainControllerDataAccessLevel
            };
        }
    }
}
