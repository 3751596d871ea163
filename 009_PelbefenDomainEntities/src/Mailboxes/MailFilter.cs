/*
 * One mail filter: an entry text paired with its MailFilterType.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared;

namespace Pelbefen.Domain.Entities.Mailboxes
{
    public class MailFilter : BaseModel
    {
		public string Entry { get; set; }

		public MailFilterType FilterType { get; set; }
    }
}
