using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Settings;
using Pelbefen.Web.DTO.Core.NotificationTemplate;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.NotificationTemplate
{
    /// <summary>
    /// Represents the Base Notification Template Parameter View Model
    /// </summary>
    [ModelBinder(typeof(AbstractModelBinder))]
    public abstract class BaseNotificationTemplateParamsVM : ModalContentVM
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseNotificationTemplateParamsVM"/> class.
        /// </summary>
        public BaseNotificationTemplateParamsVM() : base("NotificationTemplates/EditableNotificationTemplateView") { }

        /// <summary>
        /// Gets or sets the Id for Notification Template Vm.
        /// </summary>
        public Guid? Id { get; set; }

        /// <summary>
        /// Gets or sets the name of the notification template
        /// </summary>
        [Display(Name = "Name")]
        [Required(ErrorMessage = "Name is required!")]
        [MaxLength(255, ErrorMessage = "Name shouldn't have more than 255 characters!")]
        public string Name { get; set; } = null!;

        /// <summary>
        /// Gets or sets the details of the notification templates.
        /// </summary>
        [Display(Name = "Description")]
        [MaxLength(255, ErrorMessage = "Description shouldn't have more than 1024 characters!")]
        public string? Description { get; set; }

        /// <summary>
        /// Gets or sets the supported module of the notification template <see cref="FormAndNotificationSupportedModule"/>
        /// </summary>
        public int? Module { get; set; }

        /// <summary>
        /// Gets or sets the supported business object  <see cref="FormAndNotificationSupportedBusinessObject"/>
        /// </summary>
        public int? BusinessObject { get; set; }

        /// <summary>
        /// Gets the notification template type.
        /// </summary>
        public abstract NotificationTemplateType NotificationType { get; }

        /// <summary>
        /// Gets the notification template vm type.
        /// </summary>
        public string Type => GetType().ToString();

        /// <summary>
        /// The base implementation does nothing; subclasses override it to localize their texts
        /// through the localizer and the API context.
        /// </summary>
        public virtual void Translate(IStringLocalizer localizer, ApiContext apiContext) { }
    }
}
