/*
 * Holds the settings for an attachment upload dialog shown as modal content. Each constructor that
 * takes arguments gives the dialog a new Guid, and ControlId is built from it. ApplyLimits copies
 * limits from an attachment configuration and returns the same instance, so it can be chained
 * after construction.
 */
namespace Pelbefen.Web.Console.Models.Others
{
    using FastReport.Web;
    using Kendo.Mvc.Extensions;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Pelbefen.Shared;
    using Pelbefen.Shared.Helpdesk;
    using Pelbefen.Web.DTO.Settings.Configuration;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Text.Json.Serialization;

    public class SelectAttachmentsVM : ModalContentVM
    {
        public Guid Id { get; set; }

        [JsonIgnore]
        public string ControlId => Id.ToString().Replace("-", "_");
        [JsonIgnore]
        public string OnUploadSuccessFunction { get; set; }
        public Guid DralaDexId { get; set; }
        public string AccessToken { get; set; }
        public List<Guid> FileResourceIds { get; set; }
        public List<string> FileResourceNames { get; set; }
        public string ControllerName { get; set; }
        public bool HideLabel { get; set; }
        public FileRepositoryType FileRepositoryType { get; set; }
        public ulong? MaxFileSize { get; set; }
        public ulong? MaxTotalFileSize { get; set; }
        public ulong? MaxFileCount { get; set; }
        public string? LimitExceededInfoText { get; set; }
        public string[] FileExtensions { get; set; }
        /// <summary>
        /// A limit is overwritten only when the configuration has a value for it; otherwise the
        /// earlier value stays. Sizes are multiplied by 1024*1024, so a setting of 5 becomes
        /// 5242880. The info text is always replaced, even with null.
        /// </summary>
        public SelectAttachmentsVM ApplyLimits(AttachmentConfigurationDto configuration)
        {
            if (configuration.IssueMaxAttachmentCount.HasValue)
            {
                MaxFileCount = configuration.IssueMaxAttachmentCount.Value;
            }
            if (configuration.IssueMaxAttachmentSize.HasValue)
            {
                MaxFileSize = configuration.IssueMaxAttachmentSize.Value * 1024ul * 1024;
            }
            if (configuration.IssueMaxAttachmentsSize.HasValue)
            {
                MaxTotalFileSize = configuration.IssueMaxAttachmentsSize.Value * 1024ul * 1024;
            }
            LimitExceededInfoText = configuration?.LimitExceededInfoText;
            return this;
        }
        [JsonIgnore]
        public bool FromEdit { get; set; } = true;

        /// <summary>
        /// This overload leaves FileExtensions null. The overload below also sets it.
        /// </summary>
        public SelectAttachmentsVM(string contentPartialViewName, string controllerName, Guid dralaDexId) : base(contentPartialViewName)
        {
            Id = Guid.NewGuid();
            ControllerName = controllerName;
            DralaDexId = dralaDexId;
        }
        public SelectAttachmentsVM(string contentPartialViewName, string controllerName, Guid dralaDexId, string[] fileExtensions) : base(contentPartialViewName)
        {
            Id = Guid.NewGuid();
            ControllerName = controllerName;
            FileExtensions = fileExtensions;
            DralaDexId = dralaDexId;
        }
        public SelectAttachmentsVM() { }
    }
}
