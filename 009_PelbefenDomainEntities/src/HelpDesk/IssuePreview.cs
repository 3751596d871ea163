/*
 * Records when a user identity last previewed an issue, keyed by the issue and user identity
 * Guids.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Users;
using System;

namespace Pelbefen.Domain.Entities.HelpDesk
{
    public class IssuePreview : BaseModel
    {
        public Guid IssueId { get; set; }

        public DateTime LastPreview { get; set; }

        public Guid UserIdentityId { get; set; }
    }
}
