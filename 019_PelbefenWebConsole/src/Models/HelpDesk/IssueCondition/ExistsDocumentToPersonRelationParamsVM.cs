/*
 * Holds the parameters of an issue condition that combines a person, a document type and an
 * expected boolean result, and moves them between stored rule or workflow condition DTOs and
 * commands. The stored form splits the values over two JSON operands: person and document type sit
 * in the left operand, and the expected result sits in the right. Both DTO constructors parse each
 * operand as an instance of this class and copy just the fields that operand carries. The Get
 * methods copy all three values into commands, and the create commands also need RuleId or
 * WorkflowId to be set.
 */
using Newtonsoft.Json;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;
using Pelbefen.Shared.Helpdesk;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
    public class ExistsDocumentToPersonRelationParamsVM : BaseConditionParamsVM
    {
        /// <summary>
        /// Null is kept as null all the way into the commands; no check is made here.
        /// </summary>
        [Display(Name = "Person")]
        public int? PersonAssignToIssueInContext { get; set; }

        [Display(Name = "Document type")]
        public Guid? DocumentTypeId { get; set; }
        /// <summary>
        /// Defaults to false, so a right operand without ResultValue reads as false.
        /// </summary>
        public bool ResultValue { get; set; }
        public override int ConditionType => (int)RuleConditionType.IssueExistsDocumentToPersonRelation;

        public ExistsDocumentToPersonRelationParamsVM()
        {
        }
        public ExistsDocumentToPersonRelationParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            // Each operand becomes a separate temporary instance, and fields present in the other
            // operand are ignored by the copy below.
            var leftCondition = JsonConvert.DeserializeObject<ExistsDocumentToPersonRelationParamsVM>(condition.LeftOperandValue);
            var rightCondition = JsonConvert.DeserializeObject<ExistsDocumentToPersonRelationParamsVM>(condition.RightOperandValue);

            // For a left operand {"PersonAssignToIssueInContext":2} and a right operand
            // {"ResultValue":true}, the result has person 2, a null document type and ResultValue
            // true.
            this.PersonAssignToIssueInContext = leftCondition.PersonAssignToIssueInContext;
            this.DocumentTypeId = leftCondition.DocumentTypeId;
            this.ResultValue = rightCondition.ResultValue;
        }

        /// <summary>
        /// Workflow conditions keep person and document type in the left operand and the expected
        /// result in the right operand, as the create handler writes them and the evaluator reads them.
        /// </summary>
        public ExistsDocumentToPersonRelationParamsVM(WorkflowConditionDto condition) : base(condition)
        {
            var leftCondition = JsonConvert.DeserializeObject<ExistsDocumentToPersonRelationParamsVM>(condition.LeftOperandValue);
            var rightCondition = JsonConvert.DeserializeObject<ExistsDocumentToPersonRelationParamsVM>(condition.RightOperandValue);

            this.PersonAssignToIssueInContext = leftCondition.PersonAssignToIssueInContext;
            this.DocumentTypeId = leftCondition.DocumentTypeId;
            this.ResultValue = rightCondition.ResultValue;
        }



        /// <summary>
        /// RuleId is read through Value, so a null RuleId throws here.
        /// </summary>
        public CreateExistsDocumentToPersonRelationRuleConditionCommand GetCreateRuleConditionCommand()
        {
            return new CreateExistsDocumentToPersonRelationRuleConditionCommand()
            {
                PersonAssignToIssueInContext = this.PersonAssignToIssueInContext,
                DocumentTypeId = this.DocumentTypeId,
                ResultValue = this.ResultValue,

                RuleId = this.RuleId.Value
            };

        }

        /// <summary>
        /// Carries the three values only, with no rule identifier.
        /// </summary>
        public UpdateExistsDocumentToPersonRelationRuleConditionCommand GetUpdateRuleConditionCommand()
        {
            return new UpdateExistsDocumentToPersonRelationRuleConditionCommand
            {
                PersonAssignToIssueInContext = this.PersonAssignToIssueInContext,
                DocumentTypeId = this.DocumentTypeId,
                ResultValue = this.ResultValue
            };
        }

        /// <summary>
        /// WorkflowId is read through Value and must be set.
        /// </summary>
        public CreateExistsDocumentToPersonRelationWorkflowConditionCommand GetCreateWorkflowConditionCommand()
        {
            return new CreateExistsDocumentToPersonRelationWorkflowConditionCommand()
            {
                PersonAssignToIssueInContext = this.PersonAssignToIssueInContext,
                DocumentTypeId = this.DocumentTypeId,
                ResultValue = this.ResultValue,
                WorkflowId = this.WorkflowId.Value
            };
        }

        public UpdateExistsDocumentToPersonRelationWorkflowConditionCommand GetUpdateWorkflowConditionCommand()
        {
            return new UpdateExistsDocumentToPersonRelationWorkflowConditionCommand
            {
                PersonAssignToIssueInContext = this.PersonAssignToIssueInContext,
                DocumentTypeId = this.DocumentTypeId,
                ResultValue = this.ResultValue
            };
        }

    }
}
