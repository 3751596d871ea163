/*
 * Holds one optional slot for contact access, matched to the single ContactDataAccessLevel type
 * returned by GetAccessLevelTypes; IsEmpty is true while the slot is null.
 */
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using System.Collections.Generic;

namespace Pelbefen.Domain.Entities.AccessLevels.Levels
{
    public class ContactDataAccessLevel : DataAccessLevel
    {
        public ContactDataAccessLevel(System.Guid userId) : base(userId)
        {
        }
        public ContactDataAccessLevelParams ContactAccessLevel { get; set; }

        /// <summary>
        /// Builds a new one-element list on each call.
        /// </summary>
        public static List<DataAccessLevelType> GetAccessLevelTypes()
        {
            return new List<DataAccessLevelType>
            {
                DataAccessLevelType.ContactDataAccessLevel
            };
        }


        public override bool IsEmpty()
        {
            return ContactAccessLevel == null;
        }
    }
}
