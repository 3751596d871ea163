/*
 * Queue entry that tracks access processing for a user, with a status, a creation time, and an
 * execution time that stays null until it is set.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using System;

namespace Pelbefen.Domain.Entities.HelpDesk
{
    public class IssueCategoryUserAccessQueue : BaseModel
    {
        public Guid? UserId { get; set; }
        public Person User { get; set; }
        public IssueAccessQueueStatus Status { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime? ExecutedDate { get; set; }

        public IssueCategoryUserAccessQueue()
        {

        }
    }
}
