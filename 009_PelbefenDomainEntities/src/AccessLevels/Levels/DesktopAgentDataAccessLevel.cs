/*
 * Holds one optional slot that limits desktop agent access by organizational unit, tied to the
 * single DesktopAgentWithOrganizationalUnitDataAccessLevel type. IsEmpty is true while that slot
 * is null.
 */
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using System.Collections.Generic;

namespace Pelbefen.Domain.Entities.AccessLevels.Levels
{
    public class DesktopAgentDataAccessLevel : DataAccessLevel
    {
        public DesktopAgentDataAccessLevel(System.Guid userId) : base(userId)
        {
            
        }
        public DesktopAgentWithOrganizationalUnitDataAccessLevelParams OrganizationalUnitAccessLevel { get; set; }

        /// <summary>
        /// Builds a new list on each call, holding only that one type, so callers may modify it.
        /// </summary>
        public static List<DataAccessLevelType> GetAccessLevelTypes()
        {
            return new List<DataAccessLevelType>
            {
                DataAccessLevelType.DesktopAgentWithOrganizationalUnitDataAccessLevel,
            };
        }

        /// <summary>
        /// Setting the single slot is enough to make the level non-empty.
        /// </summary>
        public override bool IsEmpty()
        {
            return OrganizationalUnitAccessLevel == null;
        }
    }
}
