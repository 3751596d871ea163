/*
 * Smaller category view that holds translated text only, the parent id, number masks, icon data,
 * structured tags and the issue type.
 */
using System;
using System.Collections.Generic;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.Tags;
using Pelbefen.Web.DTO.HelpDesk.IssueType;

namespace Pelbefen.Web.DTO.HelpDesk.IssueCategory
{
    public class IssueCategoryInlineDto : BaseDto
    {
        public Guid Id { get; set; }
        public Guid? ParentId { get; set; }
        public string NameTranslated { get; set; }
        public string DescriptionTranslated { get; set; }
        public int? OrderIndex { get; set; }
        public string RedirectLinkURL { get; set; }

        public string IssueNumberMask { get; set; }
        public string IssueChangeNumberMask { get; set; }

        public string Icon { get; set; }
        /// <summary>
        /// This DTO exposes IconId, while IssueCategoryDto carries IconFileResourceId instead;
        /// mapping code must use the name each class defines.
        /// </summary>
        public Guid? IconId { get; set; }

        public List<TagInlineDto> Tags { get; set; }
        public IssueTypeDto IssueType { get; set; }
    }
}
