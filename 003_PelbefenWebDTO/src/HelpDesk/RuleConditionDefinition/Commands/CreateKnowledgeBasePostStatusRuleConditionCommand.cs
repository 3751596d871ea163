/*
 * Condition create command on CreateConditionCommand that carries a required RuleId and a list of
 * status ids.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class CreateKnowledgeBasePostStatusRuleConditionCommand : CreateConditionCommand
    {
        [Required(ErrorMessage = GeneralConstants.YouShouldFillOutAMessage)]
        public Guid RuleId { get; set; }

        /// <summary>
        /// Required rejects only a null list. An empty list still passes.
        /// </summary>
        [Required(ErrorMessage = GeneralConstants.YouShouldFillOutAMessage)]
        public List<Guid> StatusIds { get; set; }
    }
}
