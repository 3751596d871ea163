/*
 * Holds one optional slot for issue comment template access, tied to the single
 * IssueCommentTemplateDataAccessLevel type returned by GetAccessLevelTypes. IsEmpty is true while
 * that slot is null.
 */
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using System.Collections.Generic;

namespace Pelbefen.Domain.Entities.AccessLevels.Levels
{
    public class IssueCommentTemplateDataAccessLevel : DataAccessLevel
    {
        public IssueCommentTemplateDataAccessLevel(System.Guid userId) : base(userId)
        {
            
        }
        public IssueCommentTemplateDataAccessLevelParams IssueCommentTemplateAccessLevel { get; set; }

        /// <summary>
        /// Builds a new one-element list on each call, so callers can change it without affecting
        /// one another.
        /// </summary>
        public static List<DataAccessLevelType> GetAccessLevelTypes()
        {
            return new List<DataAccessLevelType>
            {
                DataAccessLevelType.IssueCommentTemplateDataAccessLevel
            };
        }


        public override bool IsEmpty()
        {
            return IssueCommentTemplateAccessLevel == null;
        }
    }
}
