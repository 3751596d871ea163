/*
 * Represents one queued notification: the mailbox or modem configuration it uses, its type, status
 * and method, recipients, title and message, and any error or result text. ChangeStatus sets the
 * status and stamps LastStatusChangeDate with local time in one step. GetParametersDictionary
 * parses CustomParameters and returns null when they are unset.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using Pelbefen.Shared.Notification;

namespace Pelbefen.Domain.Entities.NotificationQueues
{
    public class NotificationQueue : BaseModel
    {
		public Guid? MailboxConfigurationId { get; set; }
		public Guid? GSMModemConfigurationId { get; set; }

		public NotificationType NotificationType { get; set; }

		public NotificationStatus NotificationStatus { get; set; }

		public NotificationMethod NotificationMethod { get; set; }

		public DateTime CreationDate { get; set; }

		public DateTime? LastStatusChangeDate { get; set; }

		public void ChangeStatus(NotificationStatus status)
        {
			NotificationStatus = status;
			LastStatusChangeDate = DateTime.Now;
        }

		public Guid? RecipientId { get; set; }

		public Users.Person Recipient { get; set; }

		public string CustomParameters { get; set; }

		public string AuthorSignature { get; set; }

		public string RecipientAddresses { get; set; }

		public string CCRecipientAddresses { get; set; }

		public string BCCRecipientAddresses { get; set; }

		public string Title { get; set; }

		public string Message { get; set; }

		public string PhoneNumbers { get; set; }

		public string Error { get; set; }

		public string Result { get; set; }

		public Dictionary<string, string> GetParametersDictionary()
        {
			if (CustomParameters == null)
				return null;
			// Entries split on ';' and key from value on ':', with empty parts dropped and both
			// sides trimmed. For example, "a: 1;b" gives a to "1" and b to null. Only the first
			// two parts count, so "t:12:30" maps t to "12". A repeated key makes ToDictionary
			// throw.
			return CustomParameters.Split(";", StringSplitOptions.RemoveEmptyEntries).ToDictionary(x => x.Split(":", StringSplitOptions.RemoveEmptyEntries)[0].Trim(), x => x.Split(":", StringSplitOptions.RemoveEmptyEntries).Length > 1 ? x.Split(":", StringSplitOptions.RemoveEmptyEntries)[1].Trim() : null);
        }
	}
}
