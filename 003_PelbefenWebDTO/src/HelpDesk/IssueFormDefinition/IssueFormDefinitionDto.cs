/*
 * Read model linking a form definition to an issue type and category, with Agent and User flags
 * and the loaded FormDefinitionDto, IssueTypeDto and IssueCategoryDto beside their IDs.
 */
using System;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.FormDefinition;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory;
using Pelbefen.Web.DTO.HelpDesk.IssueType;

namespace Pelbefen.Web.DTO.HelpDesk.IssueFormDefinition;

public class IssueFormDefinitionDto : BaseDto
{
    public Guid Id { get; set; }
    public Guid IssueTypeId { get; set; }
    public Guid IssueCageoryId { get; set; }
    public Guid FormDefinitionId { get; set; }
    public bool Agent { get; set; }
    public bool User { get; set; }
    
    public FormDefinitionDto FormDefinition { get; set; }
    public IssueTypeDto IssueType { get; set; }
    public IssueCategoryDto IssueCategory { get; set; }
}
