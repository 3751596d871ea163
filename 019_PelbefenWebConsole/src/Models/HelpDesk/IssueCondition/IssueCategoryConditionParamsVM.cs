/*
 * Backs the form for an issue category condition that can belong to six kinds of owner: rules,
 * SLAs, workflows, form attributes, form definitions and issue comment templates. Each owner has a
 * constructor that parses the stored right operand JSON into this same type and keeps only
 * IssueCategoryIds. Rule, SLA, workflow, comment template and form definition owners each get a
 * pair of Get methods that turn the selected ids into create and update commands. Create commands
 * add the owner's id from the base class, while most update commands carry the ids alone.
 */
using Kendo.Mvc.UI;
using Newtonsoft.Json;
using Pelbefen.Web.DTO;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using static Pelbefen.Web.Console.Models.HelpDesk.IssueCondition.IssueCategoryConditionParamsVM;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.Core.FormAttributeCondition;
using Pelbefen.Web.DTO.Core.FormDefinitionCondition;
using Pelbefen.Web.DTO.Core.FormDefinitionCondition.Commands;
using Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplateCondition;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplateCondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
  public class IssueCategoryConditionParamsVM : BaseConditionParamsVM
  {
    /// <summary>
    /// Tree items for a Kendo drop-down tree; no constructor here sets them, so they stay null
    /// unless set from outside.
    /// </summary>
    public List<DropDownTreeItemModel>? Categories { get; set; }
    [Display(Name = "Categories")]
    [Required(ErrorMessage = "No category has been selected!")]
    public List<Guid>? IssueCategoryIds { get; set; }
    public override int ConditionType { get => 0; }

    public IssueCategoryConditionParamsVM() { }

    public IssueCategoryConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
    {
      // The left operand is not read for this condition; only the category ids from the right
      // operand JSON are kept. The five constructors below do the same for the other owner types.
      IssueCategoryIds = JsonConvert.DeserializeObject<IssueCategoryConditionParamsVM>(condition.RightOperandValue).IssueCategoryIds;
    }

    public IssueCategoryConditionParamsVM(SLAConditionDto condition) : base(condition)
    {
      IssueCategoryIds = JsonConvert.DeserializeObject<IssueCategoryConditionParamsVM>(condition.RightOperandValue).IssueCategoryIds;
    }

    public IssueCategoryConditionParamsVM(FormAttributeConditionDto condition) : base(condition)
    {
      IssueCategoryIds = JsonConvert.DeserializeObject<IssueCategoryConditionParamsVM>(condition.RightOperandValue).IssueCategoryIds;
    }

    public IssueCategoryConditionParamsVM(IssueCommentTemplateConditionDto condition) : base(condition)
    {
      IssueCategoryIds = JsonConvert.DeserializeObject<IssueCategoryConditionParamsVM>(condition.RightOperandValue).IssueCategoryIds;
    }

    public IssueCategoryConditionParamsVM(WorkflowConditionDto condition) : base(condition)
    {
      IssueCategoryIds = JsonConvert.DeserializeObject<IssueCategoryConditionParamsVM>(condition.RightOperandValue).IssueCategoryIds;
    }

    public IssueCategoryConditionParamsVM(FormDefinitionConditionDto condition) : base(condition)
    {
      IssueCategoryIds = JsonConvert.DeserializeObject<IssueCategoryConditionParamsVM>(condition.RightOperandValue).IssueCategoryIds;
    }

    public CreateIssueCategoryRuleConditionCommand GetCreateRuleConditionCommand()
    {
      return new CreateIssueCategoryRuleConditionCommand
      {
        RuleId = RuleId.Value,
        IssueCategoryIds = IssueCategoryIds
      };
    }

    public UpdateIssueCategoryConditionCommand GetUpdateRuleConditionCommand()
    {
      return new UpdateIssueCategoryConditionCommand
      {
        IssueCategoryIds = IssueCategoryIds
      };
    }

    /// <summary>
    /// SLAConditionActionTypeId and SLADefinitionId must both hold values, since both are read
    /// through Value. The action type id is cast to the SLAConditionActionType enum as a plain
    /// number.
    /// </summary>
    public CreateIssueCategorySLAConditionCommand GetCreateSLAConditionCommand()
    {
      return new CreateIssueCategorySLAConditionCommand
      {
        IssueCategoryIds = IssueCategoryIds,
        ActionType = (SLAConditionActionType)SLAConditionActionTypeId.Value,
        SLADefinitionId = SLADefinitionId.Value,
      };
    }

    public UpdateIssueCategorySLAConditionCommand GetUpdateSLAConditionCommand()
    {
      return new UpdateIssueCategorySLAConditionCommand
      {
        IssueCategoryIds = IssueCategoryIds
      };
    }

    public CreateIssueCategoryWorkflowConditionCommand GetCreateWorkflowConditionCommand()
    {
      return new CreateIssueCategoryWorkflowConditionCommand
      {
        IssueCategoryIds = IssueCategoryIds,
        WorkflowId = WorkflowId.Value,
      };
    }

    public UpdateIssueCategoryWorkflowConditionCommand GetUpdateWorkflowConditionCommand()
    {
      return new UpdateIssueCategoryWorkflowConditionCommand
      {
        IssueCategoryIds = IssueCategoryIds
      };
    }

    /// <summary>
    /// The comment template id is taken from FormAttributeId on the base class, and the condition's
    /// Name and Operator are sent along with the ids.
    /// </summary>
    public CreateIssueCategoryCommentTemplateConditionCommand GetCreateIssueCommentTemplateConditionCommand()
    {
      return new CreateIssueCategoryCommentTemplateConditionCommand
      {
        IssueCategoryIds = IssueCategoryIds,
        IssueCommentTemplateId = FormAttributeId,
        Name = Name,
        Operator = Operator,
      };
    }

    /// <summary>
    /// Id.GetValueOrDefault() gives the type's default value instead of failing when no Id was
    /// posted, so an update without an Id still builds a command.
    /// </summary>
    public UpdateIssueCategoryCommentTemplateConditionCommand GetUpdateIssueCommentTemplateConditionCommand()
    {
      return new UpdateIssueCategoryCommentTemplateConditionCommand
      {
        Id = Id.GetValueOrDefault(),
        IssueCategoryIds = IssueCategoryIds,
        IssueCommentTemplateId = FormAttributeId,
        Name = Name,
        Operator = Operator,
      };
    }

    /// <summary>
    /// FormDefinitionId must be set; the matching update command carries only the category ids.
    /// </summary>
    public CreateIssueCategoryFormConditionCommand GetCreateFormConditionCommand()
    {
      return new CreateIssueCategoryFormConditionCommand
      {
        IssueCategoryIds = IssueCategoryIds,
        FormDefinitionId = FormDefinitionId.Value,
      };
    }

    public UpdateIssueCategoryFormConditionCommand GetUpdateFormConditionCommand()
    {
      return new UpdateIssueCategoryFormConditionCommand
      {
        IssueCategoryIds = IssueCategoryIds
      };
    }
  }
}
