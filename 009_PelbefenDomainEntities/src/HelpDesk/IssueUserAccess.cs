/*
 * Links an issue to a user, stored as a Person, by required keys with optional navigation
 * properties.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Users;

namespace Pelbefen.Domain.Entities.HelpDesk
{
    public class IssueUserAccess : BaseModel
    {
        public Guid IssueId { get; set; }
        public Issue? Issue { get; set; }
        public Guid UserId { get; set; }
        public Person? User { get; set; }
    }
}
