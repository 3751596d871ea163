/*
 * Holds the one setting of the "issue person has any subordinates" condition, an int called
 * PersonAssignToIssueInContext, for the console's forms. Each of the six DTO constructors first
 * lets the base class take in the shared condition data. It then deserializes the DTO's
 * RightOperandValue JSON into a temporary instance of this same class and copies the one property
 * across. The Get methods work the other way: they pack the edited value, with an id or operator
 * inherited from the base class, into create and update commands for rules and workflows.
 */
using Newtonsoft.Json;
using Pelbefen.Web.DTO.Core.FormAttributeCondition;
using Pelbefen.Web.DTO.Core.FormDefinitionCondition;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplateCondition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition;

public class IssuePersonHasAnySubordinatesParamsVM : BaseConditionParamsVM
{
    #region Constructors

    /// <summary>
    /// Newtonsoft.Json uses this public parameterless constructor to build the temporary instances,
    /// so all six DTO constructors depend on it.
    /// </summary>
    public IssuePersonHasAnySubordinatesParamsVM()
    {
    }

    public IssuePersonHasAnySubordinatesParamsVM(RuleConditionDefinitionDto condition) : base(condition)
    {
        // For a RightOperandValue of {"PersonAssignToIssueInContext":7}, vm gets 7. An object
        // without that key leaves the int at 0. A JSON null gives a null vm, so the next line
        // throws NullReferenceException.
        IssuePersonHasAnySubordinatesParamsVM vm = JsonConvert.DeserializeObject<IssuePersonHasAnySubordinatesParamsVM>(condition.RightOperandValue);
        PersonAssignToIssueInContext = vm.PersonAssignToIssueInContext;
    }

    public IssuePersonHasAnySubordinatesParamsVM(SLAConditionDto condition) : base(condition)
    {
        IssuePersonHasAnySubordinatesParamsVM vm = JsonConvert.DeserializeObject<IssuePersonHasAnySubordinatesParamsVM>(condition.RightOperandValue);
        PersonAssignToIssueInContext = vm.PersonAssignToIssueInContext;
    }

    public IssuePersonHasAnySubordinatesParamsVM(WorkflowConditionDto condition) : base(condition)
    {
        IssuePersonHasAnySubordinatesParamsVM vm = JsonConvert.DeserializeObject<IssuePersonHasAnySubordinatesParamsVM>(condition.RightOperandValue);
        PersonAssignToIssueInContext = vm.PersonAssignToIssueInContext;
    }

    public IssuePersonHasAnySubordinatesParamsVM(FormAttributeConditionDto condition) : base(condition)
    {
        IssuePersonHasAnySubordinatesParamsVM vm = JsonConvert.DeserializeObject<IssuePersonHasAnySubordinatesParamsVM>(condition.RightOperandValue);
        PersonAssignToIssueInContext = vm.PersonAssignToIssueInContext;
    }

    public IssuePersonHasAnySubordinatesParamsVM(IssueCommentTemplateConditionDto condition) : base(condition)
    {
        IssuePersonHasAnySubordinatesParamsVM vm = JsonConvert.DeserializeObject<IssuePersonHasAnySubordinatesParamsVM>(condition.RightOperandValue);
        PersonAssignToIssueInContext = vm.PersonAssignToIssueInContext;
    }

    public IssuePersonHasAnySubordinatesParamsVM(FormDefinitionConditionDto condition) : base(condition)
    {
        IssuePersonHasAnySubordinatesParamsVM vm = JsonConvert.DeserializeObject<IssuePersonHasAnySubordinatesParamsVM>(condition.RightOperandValue);
        PersonAssignToIssueInContext = vm.PersonAssignToIssueInContext;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Fixed code for this condition kind, overriding the base member. The classes shown here each
    /// return a different number.
    /// </summary>
    public override int ConditionType => 109;

    [Required(ErrorMessage = "Person assign to issue in context is required!")]
    [Display(Name = "Person assign to issue in context")]
    public int PersonAssignToIssueInContext { get; set; }

    #endregion

    #region Methods

    /// <summary>
    /// RuleId!.Value throws InvalidOperationException when the inherited RuleId is null, so a rule
    /// id must be set before either rule command is built.
    /// </summary>
    public CreateIssuePersonHasAnySubordinatesRuleConditionCommand GetCreateRuleConditionCommand()
    {
        var command = new CreateIssuePersonHasAnySubordinatesRuleConditionCommand { RuleId = this.RuleId!.Value, PersonAssignToIssueInContext = PersonAssignToIssueInContext };
        return command;
    }

    public UpdateIssuePersonHasAnySubordinatesRuleConditionCommand GetUpdateRuleConditionCommand()
    {
        // Unlike the update rule commands of the other condition classes shown, this one also
        // carries RuleId.
        var command = new UpdateIssuePersonHasAnySubordinatesRuleConditionCommand { RuleId = this.RuleId!.Value, PersonAssignToIssueInContext = PersonAssignToIssueInContext };
        return command;
    }

    /// <summary>
    /// The workflow command types are written with their full namespace because the using
    /// directives import the WorkflowCondition namespace but not its Commands namespace.
    /// </summary>
    public Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands.CreateIssuePersonHasAnySubordinatesWorkflowConditionCommand GetCreateWorkflowConditionCommand()
    {
        var command = new Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands.CreateIssuePersonHasAnySubordinatesWorkflowConditionCommand { WorkflowId = this.WorkflowId!.Value, PersonAssignToIssueInContext = PersonAssignToIssueInContext };
        return command;
    }

    public Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands.UpdateIssuePersonHasAnySubordinatesWorkflowConditionCommand GetUpdateWorkflowConditionCommand()
    {
        // Takes the inherited Operator together with the person value and sets no WorkflowId, so
        // WorkflowId is not read on this path.
        var command = new Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands.UpdateIssuePersonHasAnySubordinatesWorkflowConditionCommand { Operator = Operator, PersonAssignToIssueInContext = PersonAssignToIssueInContext };
        return command;
    }

    #endregion
}
