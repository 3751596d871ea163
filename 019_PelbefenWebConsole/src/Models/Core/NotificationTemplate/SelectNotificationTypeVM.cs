/*
 * Modal model for choosing a notification type; SelectedType is nullable, so a missing choice
 * binds as null and Required rejects it with the given message.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared;

namespace Pelbefen.Web.Console.Models.Core.NotificationTemplate;

public class SelectNotificationTypeVM : ModalContentVM
{
    [Required(ErrorMessage = "No notification types selected!")]
    public NotificationTemplateType? SelectedType { get; set; }

    public SelectNotificationTypeVM() : base("NotificationTemplates/SelectNotificationTypeView")
    {
    }
}
