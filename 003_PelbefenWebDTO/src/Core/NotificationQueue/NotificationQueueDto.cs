/*
 * Read model for one queued notification: its kind, status, timing, addressing, content and any
 * error text.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.Person;

namespace Pelbefen.Web.DTO.Core.NotificationQueue
{
    public class NotificationQueueDto : BaseDto
    {
        public Guid Id { get; set; }
        public NotificationType NotificationType { get; set; }
        public NotificationStatus NotificationStatus { get; set; }
        public DateTime CreationDate { get; set; }
        public DateTime? LastStatusChangeDate { get; set; }
        public string AuthorSignature { get; set; }
        /// <summary>
        /// The nullable strings may be absent, and each address field holds all its addresses as
        /// one string rather than a list.
        /// </summary>
        public string? RecipientAddresses { get; set; }
        public string? CCRecipientAddresses { get; set; }
        public string? BCCRecipientAddresses { get; set; }
        /// <summary>
        /// RecipientId is optional, and Recipient carries the related PersonDto when it is filled.
        /// </summary>
        public Guid? RecipientId { get; set; }
        public PersonDto Recipient { get; set; }
        public string? Title { get; set; }
        public string Message { get; set; }
        public string? PhoneNumbers { get; set; }
        public string? Error { get; set; }
    }
}
