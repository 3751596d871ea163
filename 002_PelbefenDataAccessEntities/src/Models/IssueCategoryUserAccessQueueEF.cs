/*
 * Queues an entry for an optional user, with an IssueAccessQueueStatus, a required creation date
 * and an executed date that stays null until it is set.
 */
using Pelbefen.Shared;

namespace Pelbefen.DataAccess.Entities.Models
{
    using System;
    
    public partial class IssueCategoryUserAccessQueueEF : HorizonEntityBase
    {
        public Nullable<System.Guid> UserId { get; set; }
        public PersonEF User { get; set; }
        public IssueAccessQueueStatus Status { get; set; }
        public System.DateTime CreatedDate { get; set; }
        public Nullable<System.DateTime> ExecutedDate { get; set; }
    }
}
