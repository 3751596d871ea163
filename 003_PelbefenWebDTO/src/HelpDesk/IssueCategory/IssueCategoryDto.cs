/*
 * Read model for an issue category. It combines translation ids and objects with translated text,
 * its parent and issue type, number masks, a tags string and relation rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.HelpDesk.IssueType;
using Pelbefen.Web.DTO.Settings.Translation;

namespace Pelbefen.Web.DTO.HelpDesk.IssueCategory
{
    public class IssueCategoryDto : BaseDto
    {
        public Guid Id { get; set; }

        /// <summary>
        /// This translated display string sits beside NameId and the Name translation. Each is set
        /// separately, so any of them may be null.
        /// </summary>
        public string NameTranslated { get; set; }
        public Guid? NameId { get; set; }
        public TranslationDto Name { get; set; }

        public string DescriptionTranslated { get; set; }
        /// <summary>
        /// FullPathNameTranslated and FullPathName are separate values; nothing here derives one
        /// from the other.
        /// </summary>
        public string FullPathNameTranslated { get; set; }
        public Guid? DescriptionId { get; set; }
        public TranslationDto Description { get; set; }

        public string FullPathName { get; set; }

        public string Icon { get; set; }
        public Guid? IconFileResourceId { get; set; }

        public Guid? ParentId { get; set; }

        public Guid? IssueTypeId { get; set; }
        public IssueTypeDto IssueType { get; set; }

        public string IssueNumberMask { get; set; }
        public string IssueChangeNumberMask { get; set; }

        public int? OrderIndex { get; set; }

        /// <summary>
        /// The spelling matters here, because mappers and serialized data keyed on this name must
        /// use HasChilderen.
        /// </summary>
        public bool HasChilderen { get; set; }
        public Guid? SystemCategoryCode { get; set; }
        public string ExternalKey { get; set; }

        public List<IssueCategoryRelationDto> Relations { get; set; }
        /// <summary>
        /// Tags is a plain string here but a TagInlineDto list on IssueCategoryInlineDto.
        /// </summary>
        public string Tags { get; set; }
        public string RedirectLinkURL { get; set; }
        public Guid? AnnouncementId { get; set; }
    }
}
