/*
 * Adds a RuleId to the inherited asset condition create command. All other fields and their
 * validation come from the base class.
 */
using System;
using Pelbefen.Web.DTO.Common;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class CreateIssueAssetRuleConditionCommand : CreateIssueAssetConditionCommand
    {
        /// <summary>
        /// The validation failure message is the shared GeneralConstants text.
        /// </summary>
        [Required(ErrorMessage = GeneralConstants.YouShouldFillOutAMessage)]
        public Guid RuleId { get; set; }
    }
}
