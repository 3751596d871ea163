/*
 * Modal model for picking one notification template: the base receives the view path, and
 * NotificationType, Module and BusinessObject are nullable ints that stay null when no value is
 * bound.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.Web.Console.Models.Core.NotificationTemplate;

public class SelectNotificationTemplateVM : ModalContentVM
{
    public int? NotificationType { get; set; }
    public int? Module { get; set; }

    public int? BusinessObject { get; set; }

    [Display(Name = "Template")]
    public Guid? SelectedNotificationTemplateId { get; set; }

    public SelectNotificationTemplateVM() : base("NotificationTemplates/SelectNotificationTemplateView")
    {
    }
}
