/*
 * Holds the editable parameters of an issue condition shown in a modal form, for condition kinds
 * sourced from rule, SLA, form attribute, issue comment template, workflow and form definition
 * DTOs. Each DTO constructor copies Id, Name and Operator, then only that kind's reference fields,
 * so the fields of the other kinds keep their defaults. Concrete subclasses supply ConditionType.
 * Because the class is abstract, the default binder cannot create it, so binding of posted form
 * data goes through AbstractModelBinder.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.DTO.Core.FormAttributeCondition;
using Pelbefen.Web.DTO.Core.FormDefinitionCondition;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplateCondition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.SLACondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
    /// <summary>
    /// The binder is attached to the abstract base, so every parameter typed as
    /// BaseConditionParamsVM is bound through AbstractModelBinder.
    /// </summary>
    [ModelBinder(typeof(AbstractModelBinder))]
    public abstract class BaseConditionParamsVM : ModalContentVM
    {
        public Guid? Id { get; set; }
        [Display(Name = "Name")]
        [Required(ErrorMessage = "Name is required!")]
        public string? Name { get; set; }
        public Guid? ParentConditionId { get; set; }
        /// <summary>
        /// ParentConditionResult is a plain bool, so it reads false when no parent is set or
        /// nothing is posted.
        /// </summary>
        public bool ParentConditionResult { get; set; }
        public string Operator { get; set; }
        public Guid FormAttributeId { get; set; }

        /// <summary>
        /// GetType reports the runtime subclass, so this holds the namespace-qualified name of the
        /// concrete class, not BaseConditionParamsVM.
        /// </summary>
        public string Type => this.GetType().ToString();

        //Rule props
        public Guid? RuleId { get; set; }

        //SLA props
        public Guid? SLADefinitionId { get; set; }
        /// <summary>
        /// Stores the SLA condition action type (start, pause, reset, stop) as an int, taken from the DTO's ActionType.
        /// </summary>
        public int? SLAConditionActionTypeId { get; set; }

        //Workflow props
        public Guid? WorkflowId { get; set; }

        /// <summary>
        /// ConditionKind is not set by any constructor here, so it stays at the enum's default
        /// value until the caller or the binder sets it.
        /// </summary>
        public ConditionKind ConditionKind { get; set; }

        public Guid? FormDefinitionId { get; set; }

        [Display(Name = "Pending for expected result")]
        public bool PendingForExpectedResult { get; set; }
        [Display(Name = "Expected result")]
        public bool ExpectedResult { get; set; }
        [Display(Name = "Check periodically")]
        public bool PeriodicCheckEnabled { get; set; }

        /// <summary>
        /// The parameterless constructor leaves every property at its default and is the one used
        /// when the object is built from posted data.
        /// </summary>
        public BaseConditionParamsVM()
        {
        }

        /// <summary>
        /// The rule constructor fills only RuleId beyond the shared fields, so SLA, workflow and
        /// form references stay null or empty.
        /// </summary>
        public BaseConditionParamsVM(RuleConditionDefinitionDto condition)
        {
            Id = condition.Id;
            Name = condition.Name;
            Operator = condition.Operator;
            RuleId = condition.RuleId;
        }

        public BaseConditionParamsVM(SLAConditionDto condition)
        {
            Id = condition.Id;
            Name = condition.Name;
            Operator = condition.Operator;
            SLADefinitionId = condition.SLADefinitionId;
            // The cast keeps the action type's underlying integer value, and it becomes null only
            // when the DTO value is null.
            SLAConditionActionTypeId = (int?)condition.ActionType;
        }

        public BaseConditionParamsVM(FormAttributeConditionDto condition)
        {
            Id = condition.Id;
            Name = condition.Name;
            Operator = condition.Operator;
            FormAttributeId = condition.FormAttributeId;
        }

        public BaseConditionParamsVM(IssueCommentTemplateConditionDto condition)
        {
            Id = condition.Id;
            Name = condition.Name;
            Operator = condition.Operator;
            FormAttributeId = condition.IssueCommentTemplateId;
        }

        /// <summary>
        /// Only the workflow constructor copies the three result and periodic-check flags, and for
        /// every other kind they stay false.
        /// </summary>
        public BaseConditionParamsVM(WorkflowConditionDto condition)
        {
            Id = condition.Id;
            Name = condition.Name;
            Operator = condition.Operator;
            WorkflowId = condition.WorkflowId;
            PendingForExpectedResult = condition.PendingForExpectedResult;
            ExpectedResult = condition.ExpectedResult;
            PeriodicCheckEnabled = condition.PeriodicCheckEnabled;
        }

        public BaseConditionParamsVM(FormDefinitionConditionDto condition)
        {
            Id = condition.Id;
            Name = condition.Name;
            Operator = condition.Operator;
            FormDefinitionId = condition.FormDefinitionId;
        }

        /// <summary>
        /// Each subclass returns its own numeric type code, and this base class never reads it.
        /// </summary>
        public abstract int ConditionType { get; }

    }
}
