/*
 * Join row pairing one issue type with one issue status.
 */
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.HelpDesk
{
    public class IssueTypeStatus : BaseModel
    {
        public Guid IssueTypeId { get; set; }
        public Guid IssueStatusId { get; set; }
    }
}
