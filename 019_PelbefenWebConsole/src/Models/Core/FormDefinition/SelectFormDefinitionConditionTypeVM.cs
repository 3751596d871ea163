/*
 * Modal model for choosing which kind of condition to add to a form definition. The data
 * constructor stores the form type and builds the offered condition types from it with a local
 * iterator. Each entry carries the localizer so it can render its own label, and the user's choice
 * comes back in SelectedConditionTypeId.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.Console.Models.Core.FormDefinitionCondition;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;

namespace Pelbefen.Web.Console.Models.Core.FormDefinition
{
    public class SelectFormDefinitionConditionTypeVM : ModalContentVM
    {
        public FormDefinitionType Type { get; set; }

        public List<FormDefinitionConditionTypeVM> ConditionTypes { get; set; }

        [Display(Name = "Condition type")]
        [Required(ErrorMessage = "Condition type is required!")]
        public int? SelectedConditionTypeId { get; set; }

        /// <summary>
        /// Leaves ConditionTypes null; only the other constructor fills it.
        /// </summary>
        public SelectFormDefinitionConditionTypeVM() : base("FormDefinitionConditions/SelectConditionType")
        {
        }

        public SelectFormDefinitionConditionTypeVM(IStringLocalizer localizer, FormDefinitionType Type) : base("FormDefinitionConditions/SelectConditionType")
        {
            this.Type = Type;

            // The spread runs the local iterator once and stores the result as a List, so the
            // yields are not re-evaluated on later reads.
            ConditionTypes = [.. SelectConditionTypeForType(Type)];

            IEnumerable<FormDefinitionConditionTypeVM> SelectConditionTypeForType(FormDefinitionType Type)
            {
                // CIRelation forms offer relation type, CI type and CI. Issue forms offer issue
                // type only. Every other form type falls through to issue type, category and
                // status.
                if (Type is FormDefinitionType.CIRelation)
                {
                    yield return new FormDefinitionConditionTypeVM(RuleConditionType.CIRelationType, localizer);

                    yield return new FormDefinitionConditionTypeVM(RuleConditionType.CIType, localizer);

                    yield return new FormDefinitionConditionTypeVM(RuleConditionType.CI, localizer);
                }
                else if (Type is FormDefinitionType.Issue)
                {
                    yield return new FormDefinitionConditionTypeVM(RuleConditionType.IssueType, localizer);
                }
                else
                {
                    yield return new FormDefinitionConditionTypeVM(RuleConditionType.IssueType, localizer);

                    yield return new FormDefinitionConditionTypeVM(RuleConditionType.IssueCategory, localizer);

                    yield return new FormDefinitionConditionTypeVM(RuleConditionType.IssueStatus, localizer);
                }
            }
        }
    }
}
