using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings
{
    /// <summary>
    /// ViewModel representing attachment constraints for uploads.
    /// </summary>
    public class AttachmentConfigurationVM
    {
        /// <summary>
        /// Maximum number of attachments allowed per request.
        /// </summary>
        [Display(Name = "Max attachment count")]
        [Range(0, int.MaxValue)]
        public int? IssueMaxAttachmentCount { get; set; }

        /// <summary>
        /// Maximum allowed size per attachment.
        /// </summary>
        [Display(Name = "Max attachment size")]
        [Range(0, int.MaxValue)]
        public int? IssueMaxAttachmentSize { get; set; }

        /// <summary>
        /// Maximum allowed total size for all attachments combined.
        /// </summary>
        [Display(Name = "Max attachments size")]
        [Range(0, int.MaxValue)]
        public int? IssueMaxAttachmentsSize { get; set; }

        /// <summary>
        /// Text shown to users when attachment limits are exceeded.
        /// </summary>
        [Display(Name = "Limit exceeded info text")]
        public string? LimitExceededInfoText { get; set; }

        /// <summary>
        /// Comma-separated list of whitelisted file extensions (e.g. .pdf, .docx).
        /// </summary>
        [Display(Name = "Allowed file extensions")]
        public string? AllowedFileExtensions { get; set; }
        /// <summary>
        /// List of whitelisted file content types.
        /// </summary>
        [Display(Name = "Allowed file content types")]
        public string? AllowedFileContentTypes { get; set; }
    }
}
