/*
 * Pairs a condition type with an optional localizer so the type can be listed under a translated
 * name. DisplayName is computed from Id on every read, so changing Id changes the label.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Helpdesk;

namespace Pelbefen.Web.Console.Models.Core.FormDefinitionCondition
{
    public class FormDefinitionConditionTypeVM
    {
        /// <summary>
        /// Null when the parameterless constructor is used; every label is then empty.
        /// </summary>
        IStringLocalizer localizer;
        public RuleConditionType Id { get; set; }

        /// <summary>
        /// Maps each known Id to a localized text. An Id without a case, or a missing localizer,
        /// gives an empty string rather than null.
        /// </summary>
        public string DisplayName
        {
            get
            {
                switch (Id)
                {
                    case RuleConditionType.IssueCategory:
                        return localizer != null ? localizer["Issue category"].Value : "";
                    case RuleConditionType.IssueType:
                        return localizer != null ? localizer["Issue type"].Value : "";
                    case RuleConditionType.IssueStatus:
                        return localizer != null ? localizer["Issue status"].Value : "";
                    case RuleConditionType.CIRelationType:
                        return localizer != null ? localizer["CI relation type"].Value : "";
                    case RuleConditionType.CIType:
                        return localizer != null ? localizer["CI type"].Value : "";
                    case RuleConditionType.CI:
                        return localizer != null ? localizer["Configuration item"].Value : "";
                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// Leaves Id at the enum's default value and the localizer null.
        /// </summary>
        public FormDefinitionConditionTypeVM()
        {
        }

        public FormDefinitionConditionTypeVM(IStringLocalizer localizer)
        {
            this.localizer = localizer;
        }

        public FormDefinitionConditionTypeVM(RuleConditionType id, IStringLocalizer localizer)
        {
            Id = id;
            this.localizer = localizer;
        }
    }
}
