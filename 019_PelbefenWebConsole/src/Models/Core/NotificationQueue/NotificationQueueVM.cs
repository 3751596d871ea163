/*
 * View model for one queued notification: its type, status, timestamps, author, recipients,
 * message and error. Most display names equal their property names. CreationDateDisplay gives a
 * text form of CreationDate.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.Core.Person;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.NotificationQueue
{
	public class NotificationQueueVM : ModalContentVM
	{
		public Guid Id { get; set; }

		[Display(Name = "NotificationType")]
		public NotificationType NotificationType { get; set; }

		[Display(Name = "NotificationStatus")]
		public NotificationStatus NotificationStatus { get; set; }

		[Display(Name = "CreationDateDisplay")]
		public DateTime CreationDate { get; set; }

		/// <summary>
		/// No column in NotificationQueueGridVM shows this value.
		/// </summary>
		public DateTime? LastStatusChangeDate { get; set; }

		[Display(Name = "AuthorSignature")]
		public string? AuthorSignature { get; set; }

		[Display(Name = "RecipientAddresses")]
		public string RecipientAddresses { get; set; }

		[Display(Name = "CCRecipientAddresses")]
		public string? CCRecipientAddresses { get; set; }

		[Display(Name = "BCCRecipientAddresses")]
		public string? BCCRecipientAddresses { get; set; }

		[Display(Name = "Recipient")]
		public PersonVM? Recipient { get; set; }

		[Display(Name = "Title")]
		public string? Title { get; set; }

		[Display(Name = "Message")]
		public string Message { get; set; }

		[Display(Name = "PhoneNumbers")]
		public string? PhoneNumbers { get; set; }

		/// <summary>
		/// Uses a fixed pattern with 24-hour HH, so afternoon hours appear as 13 to 23. The colon
		/// is the culture's time separator. The DateTime is formatted as stored, with no time zone
		/// conversion.
		/// </summary>
		[Display(Name = "CreationDateDisplay")]
		public string CreationDateDisplay => 
			CreationDate.ToString("yyyy-MM-dd HH:mm:ss");

		[Display(Name = "Error")]
		public string? Error { get; set; }

	}
}
