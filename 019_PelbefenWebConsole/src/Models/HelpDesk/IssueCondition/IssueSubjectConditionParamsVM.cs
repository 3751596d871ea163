/*
 * Holds a text-search condition on an issue's subject, for rules and workflows. The commands built
 * here are the shared text-field command types. What ties them to the subject is FieldName, which
 * every constructor sets to the IssueSubject enum name. The search phrase and the semicolon flag
 * come from the stored RightOperandValue JSON. Each builder copies all three values into a create
 * or update command.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Pelbefen.Web.DTO.Core.FormAttributeCondition;
using Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;
using Pelbefen.Web.DTO.Core.FormDefinitionCondition;
using Pelbefen.Web.DTO.Core.FormDefinitionCondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplateCondition;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplateCondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition;
using Pelbefen.Web.DTO.HelpDesk.WorkflowCondition.Commands;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCondition {
    public class IssueSubjectConditionParamsVM : BaseConditionParamsVM {
        /// <summary>
        /// Every constructor fixes this to "IssueSubject", the enum member's name, and the DTO
        /// constructors ignore any FieldName in the JSON; downstream commands carry this value as
        /// the field to search.
        /// </summary>
        public string FieldName { get; set; }
        /// <summary>
        /// A null, empty or whitespace-only phrase fails this check.
        /// </summary>
        [Required(ErrorMessage = "Search phrase was not given!")]
        public string SearchedPhrase { get; set; }
        public bool ValuesSeparatedSemicolons { get; set; }

        public override int ConditionType { get { return 5; } }

        public IssueSubjectConditionParamsVM() {
            // Json.NET also runs this constructor when building the temporary object in the DTO
            // constructors.
            FieldName = Pelbefen.Shared.Helpdesk.RuleConditionType.IssueSubject.ToString();
        }

        public IssueSubjectConditionParamsVM(RuleConditionDefinitionDto condition) : base(condition) {
            FieldName = Pelbefen.Shared.Helpdesk.RuleConditionType.IssueSubject.ToString();
            // Only SearchedPhrase and ValuesSeparatedSemicolons are copied from the JSON; a JSON
            // value of null gives no object, so reading obj then throws.
            var obj = JsonConvert.DeserializeObject<IssueSubjectConditionParamsVM>(condition.RightOperandValue);
            SearchedPhrase = obj.SearchedPhrase;
            ValuesSeparatedSemicolons = obj.ValuesSeparatedSemicolons;
        }

        public IssueSubjectConditionParamsVM(WorkflowConditionDto condition) : base(condition) {
            FieldName = Pelbefen.Shared.Helpdesk.RuleConditionType.IssueSubject.ToString();
            var obj = JsonConvert.DeserializeObject<IssueSubjectConditionParamsVM>(condition.RightOperandValue);
            SearchedPhrase = obj.SearchedPhrase;
            ValuesSeparatedSemicolons = obj.ValuesSeparatedSemicolons;
        }


        /// <summary>
        /// RuleId must be set, since .Value throws when it is empty.
        /// </summary>
        public CreateIssueTextFieldRuleConditionCommand GetCreateRuleConditionCommand() {
            return new CreateIssueTextFieldRuleConditionCommand() {
                FieldName = FieldName,
                SearchedPhrase = SearchedPhrase,
                ValuesSeparatedSemicolons = ValuesSeparatedSemicolons,
                RuleId = RuleId!.Value,
            };
        }

        /// <summary>
        /// Carries no rule or condition id, so the caller names the target.
        /// </summary>
        public UpdateIssueTextFieldConditionCommand GetUpdateRuleConditionCommand() {
            return new UpdateIssueTextFieldConditionCommand() {
                FieldName = FieldName,
                SearchedPhrase = SearchedPhrase,
                ValuesSeparatedSemicolons = ValuesSeparatedSemicolons,
            };
        }

        /// <summary>
        /// WorkflowId must be set, since .Value throws when it is empty.
        /// </summary>
        public CreateIssueTextFieldWorkflowConditionCommand GetCreateWorkflowConditionCommand() {
            return new CreateIssueTextFieldWorkflowConditionCommand() {
                FieldName = FieldName,
                SearchedPhrase = SearchedPhrase,
                ValuesSeparatedSemicolons = ValuesSeparatedSemicolons,
                WorkflowId = WorkflowId!.Value,
            };
        }

        /// <summary>
        /// Unlike the status-list workflow updates, this sends no Operator.
        /// </summary>
        public UpdateIssueTextFieldWorkflowConditionCommand GetUpdateWorkflowConditionCommand() {
            return new UpdateIssueTextFieldWorkflowConditionCommand() {
                FieldName = FieldName,
                SearchedPhrase = SearchedPhrase,
                ValuesSeparatedSemicolons = ValuesSeparatedSemicolons,
            };
        }
    }
}
