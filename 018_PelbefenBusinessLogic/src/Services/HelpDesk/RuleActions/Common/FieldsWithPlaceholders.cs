/*
 * Holds a message's To, excluded To, CC, subject and contents strings, plus which issue
 * attachments to include.
 */
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common
{
	public class FieldsWithPlaceholders
	{
		public string To { get; set; }
		public string ExcludedTo { get; set; }
		public string CC { get; set; }
		public string Subject { get; set; }
		public string Contents { get; set; }
		public IssueAttachmentType IncludeAttachments { get; set; }
	}
}
