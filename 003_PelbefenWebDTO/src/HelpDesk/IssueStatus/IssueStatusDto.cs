/*
 * Defines three status shapes. The first is the full status with translation ids, flags and
 * ordering. The second is a slim list row where Name is a plain string. The last class adds a full
 * path name that has both a translation id and a TranslationDto, alongside the plain name.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Settings.Translation;

namespace Pelbefen.Web.DTO.HelpDesk.IssueStatus
{
    public class IssueStatusDto : BaseDto
    {
        public Guid Id { get; set; }
        public string? NameTranslated { get; set; }
        public Guid? NameId { get; set; }
        public TranslationDto? Name { get; set; }
        public string? Color { get; set; }
        public bool IsClosing { get; set; }
        public bool AvailableForComment { get; set; }
        public int? OrderIndex { get; set; }
        /// <summary>
        /// Nullable, and read by GetIssueStatusIdQuery's SystemCode lookup.
        /// </summary>
        public Guid? SystemStatusCode { get; set; }
        public string? ExternalKey { get; set; } = null!;
    }

    /// <summary>
    /// Slim list row: only the id and the name as a plain string.
    /// </summary>
    public class IssueStatusListDto : BaseDto
    {
        public Guid Id { get; set; }
        public string? Name { get; set; }
    }

    public class JiraIssueStatusDto : BaseDto
    {
        public Guid Id { get; set; }
        public string? NameTranslated { get; set; }
        /// <summary>
        /// Plain-string counterpart of FullPathName, just as NameTranslated is for Name.
        /// </summary>
        public string? FullPathNameTranslated { get; set; }
        public Guid? NameId { get; set; }
        public TranslationDto? Name { get; set; }
        public Guid? FullPathNameId { get; set; }
        public TranslationDto? FullPathName { get; set; }
    }
}
