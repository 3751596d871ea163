/*
 * Carries an issue-description text condition (a searched phrase and a semicolon-separation flag)
 * between stored rule or workflow condition DTOs and the issue text-field create and update
 * commands for rules and workflows. Every constructor sets the field name to "IssueDescription"
 * instead of reading it, so only the phrase and the flag are parsed from the RightOperandValue
 * JSON. The builders send all three values and add RuleId or WorkflowId only on create.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Newtonsoft.Json;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;
using System;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared.Helpdesk;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition
{
    public class IssueDescriptionConditionParamsVM : BaseConditionParamsVM
    {
        public string FieldName { get; set; }

        /// <summary>
        /// With the default Required settings, a null, empty or whitespace-only phrase fails model
        /// validation.
        /// </summary>
        [Required(ErrorMessage = "Search phrase was not given!")]
        public string SearchedPhrase { get; set; }

        /// <summary>
        /// The flag is passed unchanged to every command, and a JSON payload without it leaves it
        /// false.
        /// </summary>
        public bool ValuesSeparatedSemicolons { get; set; } = false;

        public override int ConditionType => (int)RuleConditionType.IssueDescription;

        public IssueDescriptionConditionParamsVM() : base()
        {
            FieldName = "IssueDescription";
        }

        public IssueDescriptionConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition)
        {
            FieldName = "IssueDescription";
            // The JSON is parsed once into a temporary instance of this type and both values are
            // copied from it. For example,
            // {"SearchedPhrase":"refund","ValuesSeparatedSemicolons":true} sets the phrase to
            // refund and the flag to true, while a JSON null payload gives a null instance and the
            // next line throws.
            var data = JsonConvert.DeserializeObject<IssueDescriptionConditionParamsVM>(condition.RightOperandValue);
            SearchedPhrase = data.SearchedPhrase;
            ValuesSeparatedSemicolons = data.ValuesSeparatedSemicolons;
        }

        public IssueDescriptionConditionParamsVM(WorkflowConditionDto condition) : base(condition)
        {
            FieldName = "IssueDescription";
            var data = JsonConvert.DeserializeObject<IssueDescriptionConditionParamsVM>(condition.RightOperandValue);
            SearchedPhrase = data.SearchedPhrase;
            ValuesSeparatedSemicolons = data.ValuesSeparatedSemicolons;
        }

        /// <summary>
        /// RuleId.Value throws when RuleId is null, so the rule id must be set before this is
        /// called.
        /// </summary>
        public CreateIssueTextFieldRuleConditionCommand GetCreateRuleConditionCommand()
        {
            return new CreateIssueTextFieldRuleConditionCommand()
            {
                FieldName = FieldName,
                SearchedPhrase = SearchedPhrase,
                RuleId = RuleId.Value,
                ValuesSeparatedSemicolons = ValuesSeparatedSemicolons,
            };
        }

        public UpdateIssueTextFieldConditionCommand GetUpdateRuleConditionCommand()
        {
            return new UpdateIssueTextFieldConditionCommand()
            {
                FieldName = FieldName,
                SearchedPhrase = SearchedPhrase,
                ValuesSeparatedSemicolons = ValuesSeparatedSemicolons,
            };
        }

        /// <summary>
        /// WorkflowId.Value throws the same way when no workflow id has been set.
        /// </summary>
        public CreateIssueTextFieldWorkflowConditionCommand GetCreateWorkflowConditionCommand()
        {
            return new CreateIssueTextFieldWorkflowConditionCommand()
            {
                FieldName = FieldName,
                SearchedPhrase = SearchedPhrase,
                WorkflowId = WorkflowId.Value,
                ValuesSeparatedSemicolons = ValuesSeparatedSemicolons,
            };
        }

        public UpdateIssueTextFieldWorkflowConditionCommand GetUpdateWorkflowConditionCommand()
        {
            return new UpdateIssueTextFieldWorkflowConditionCommand()
            {
                FieldName = FieldName,
                SearchedPhrase = SearchedPhrase,
                ValuesSeparatedSemicolons = ValuesSeparatedSemicolons,
            };
        }
    }
}
