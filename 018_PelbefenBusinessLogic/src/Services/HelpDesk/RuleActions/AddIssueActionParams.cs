/*
 * Carries the settings a rule action needs to create a new issue, as a plain property bag with no
 * logic of its own.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using System;
using System.Collections.Generic;
using static System.Net.Mime.MediaTypeNames;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class AddIssueActionParams
    {
        public Guid IssueTypeCode { get; set; }
        public Guid? IssueCategoryId { get; set; }
        public string Subject { get; set; }
        public string? Description { get; set; }
        public Guid? AssigneeGroupId { get; set; }
        /// <summary>
        /// Both list properties start empty rather than null, so callers can add to them directly,
        /// though the nullable type still lets a caller or deserializer set null.
        /// </summary>
        public List<Guid>? AssigneePersons { get; set; } = [];
        public Guid? AuthorId { get; set; }
        public List<InheritedAttribute>? InheritedAttributes { get; set; } = [];
        public Guid? IssueTemplateId { get; set; }
        public bool IsQueuable { get; set; }
    }
}
