
/*
 * Records that a person was mentioned in an issue comment, with the required comment and person
 * Ids and the time the mention was created.
 */
namespace Pelbefen.DataAccess.Entities.Models
{
    using System;

    public partial class IssueCommentMentionEF : HorizonEntityBase
    {
        public Guid IssueCommentId { get; set; }
        public Guid PersonId { get; set; }
        public PersonEF Person { get; set; }

        public DateTime CreatedDate { get; set; }
    }
}
