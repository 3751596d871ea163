/*
 * Records when a user identity last previewed an issue: each row pairs a required IssueId and
 * UserIdentityId with a LastPreview time.
 */
using System;
namespace Pelbefen.DataAccess.Entities.Models
{
    public partial class IssuePreviewEF : HorizonEntityBase
    {
        public Guid IssueId { get; set; }
        public DateTime LastPreview { get; set; }
        public Guid UserIdentityId { get; set; }

        public IssueEF Issue { get; set; }
        public UserIdentityEF UserIdentity { get; set; }
    }
}
