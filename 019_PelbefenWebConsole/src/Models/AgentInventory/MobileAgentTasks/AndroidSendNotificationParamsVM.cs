/*
 * Form model for a notification task. It holds the target agent ids, a required title and message,
 * an optional post date, and attachments picked through SelectAttachmentsVM into AttachmentList.
 */
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Others;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AgentInventory.MobileAgentTasks
{
    public class AttachmentToSerialized
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }

    public class AndroidSendNotificationActionParamsVM : ModalContentVM
    {
        /// <summary>
        /// Excluded from Newtonsoft.Json serialization, so JsonConvert output for this object
        /// leaves the ids out.
        /// </summary>
        [JsonIgnore]
        public List<Guid> AgentIds { get; set; }

        [Display(Name = "Title")]
        [Required(ErrorMessage = "Title is required!")]
        public string Title { get; set; }

        [Display(Name = "Message")]
        [Required(ErrorMessage = "Message is required!")]
        public string Message { get; set; }

        public DateTime? PostDate { get; set; }

        public List<AttachmentToSerialized> AttachmentList { get; set; }

        public SelectAttachmentsVM FileUpload { get; set; }

        public AndroidSendNotificationActionParamsVM() : base("MobileAgents/AndroidSendNotificationActionParamsView")
        {
            this.AttachmentList = new List<AttachmentToSerialized>();
        }
        /// <summary>
        /// Only this constructor creates FileUpload, tied to the MobileDeviceTasks controller and
        /// the given tenant. The parameterless constructor leaves FileUpload null.
        /// </summary>
        public AndroidSendNotificationActionParamsVM(Guid tenantId) : this()
        {
            this.AttachmentList = new List<AttachmentToSerialized>();
            this.FileUpload = new SelectAttachmentsVM("Others/SelectAttachmentsView", "MobileDeviceTasks", tenantId);
        }
    }
}
