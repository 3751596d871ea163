/*
 * Input for updating an issue category. It matches CreateIssueCategoryCommand field for field on
 * top of UpdateCommand and adds a ConfigurationItemIds list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;

namespace Pelbefen.Web.DTO.HelpDesk.IssueCategory.Commands
{
    public class UpdateIssueCategoryCommand
        : UpdateCommand
    {
        /// <summary>
        /// Validation looks only at NameId. Sending Name without NameId still fails, and the {0}
        /// message names NameId.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid? NameId { get; set; }
        public TranslationDto Name { get; set; }
        public Guid? ParentId { get; set; }

        public Guid? IconFileResourceId { get; set; }

        /// <summary>
        /// Likewise, DescriptionId must be non-null whatever Description holds.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid? DescriptionId { get; set; }
        public TranslationDto Description { get; set; }

        public string Icon { get; set; }
        public Guid? IssueTypeId { get; set; }
        public string IssueNumberMask { get; set; }

        public string IssueChangeNumberMask { get; set; }

        public int? OrderIndex { get; set; }

        public string ExternalKey { get; set; }
        /// <summary>
        /// The id lists have no attributes, so null and empty lists both validate.
        /// </summary>
        public List<Guid> ConnectedKnowledgeBaseIds { get; set; }
        public List<Guid> ConnectedKnowledgeBaseCategoryIds { get; set; }
        /// <summary>
        /// This list exists only on update. Keep the create and update commands in step when adding
        /// fields that both share.
        /// </summary>
        public List<Guid> ConfigurationItemIds { get; set; }
        public List<Guid> CustomPriorityIds { get; set; }
        public List<Guid> CustomStatusIds { get; set; }
        public List<Guid> TagIds { get; set; }
        public string RedirectLinkURL { get; set; }
        public Guid? AnnouncementId { get; set; }
        public Guid? SystemCategoryCode { get; set; }
    }
}
