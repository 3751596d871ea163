/*
 * A row for one queued notification: its type, method and status, the configuration and recipient
 * it refers to, its address lists and phone numbers, its title and message, and text fields for
 * error and result.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.Notification;

namespace Pelbefen.DataAccess.Entities.Models.NotificationQueue;

/// <summary>
/// Row of the NotificationQueue table; its properties follow the domain entity it is mapped to and the columns its migrations add.
/// </summary>
public class NotificationQueueEF : HorizonEntityBase
{
    public Guid? MailboxConfigurationId { get; set; }
    public Guid? GSMModemConfigurationId { get; set; }
    public NotificationType NotificationType { get; set; }
    public NotificationStatus NotificationStatus { get; set; }
    public NotificationMethod NotificationMethod { get; set; }
    public DateTime CreationDate { get; set; }
    /// <summary>
    /// Nullable, unlike CreationDate, so a row can hold no status change date.
    /// </summary>
    public DateTime? LastStatusChangeDate { get; set; }
    /// <summary>
    /// Optional, so a row need not point to a person; the address strings are separate fields.
    /// </summary>
    public Guid? RecipientId { get; set; }
    public PersonEF Recipient { get; set; }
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
}
