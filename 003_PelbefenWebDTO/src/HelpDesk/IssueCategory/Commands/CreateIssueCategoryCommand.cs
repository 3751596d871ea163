/*
 * Input for creating an issue category. It extends CreateCommand with name and description
 * translation references, a parent id, number masks, and lists of linked ids.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;

namespace Pelbefen.Web.DTO.HelpDesk.IssueCategory.Commands
{
    public class CreateIssueCategoryCommand : CreateCommand
    {
        /// <summary>
        /// Required on a Guid? fails when NameId is null, even when a Name translation is supplied.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid? NameId { get; set; }
        public TranslationDto Name { get; set; }
        public Guid? ParentId { get; set; }

        public Guid? IconFileResourceId { get; set; }

        /// <summary>
        /// The same rule applies to DescriptionId: a Description object alone does not satisfy
        /// validation.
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
        /// None of the id lists carries an attribute, so null and empty lists both validate. Unlike
        /// the update command, this one has no ConfigurationItemIds.
        /// </summary>
        public List<Guid> ConnectedKnowledgeBaseIds { get; set; }
        public List<Guid> ConnectedKnowledgeBaseCategoryIds { get; set; }
        public List<Guid> CustomPriorityIds { get; set; }
        public List<Guid> CustomStatusIds { get; set; }
        public List<Guid> TagIds { get; set; }
        public string RedirectLinkURL { get; set; }
        public Guid? AnnouncementId { get; set; }
        public Guid? SystemCategoryCode { get; set; }
    }
}
