/*
 * Holds one optional slot for document type access, tied to the single DocumentTypeDataAccessLevel
 * type returned by GetAccessLevelTypes; IsEmpty is true while the slot is null.
 */
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using System.Collections.Generic;

namespace Pelbefen.Domain.Entities.AccessLevels.Levels
{
    public class DocumentTypeDataAccessLevel : DataAccessLevel
    {
        public DocumentTypeDataAccessLevel(System.Guid userId) : base(userId)
        {
            
        }
        public DocumentTypeDataAccessLevelParams DocumentTypeAccessLevel { get; set; }

        /// <summary>
        /// Builds a new one-element list on each call, so a caller can change it without affecting
        /// others.
        /// </summary>
        public static List<DataAccessLevelType> GetAccessLevelTypes()
        {
            return new List<DataAccessLevelType>
            {
                DataAccessLevelType.DocumentTypeDataAccessLevel
            };
        }

        public override bool IsEmpty()
        {
            return DocumentTypeAccessLevel == null;
        }
    }
}
