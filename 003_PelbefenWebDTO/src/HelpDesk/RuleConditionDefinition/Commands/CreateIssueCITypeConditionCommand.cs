/*
 * Condition create command built directly on CreateConditionCommand, with a field name and
 * configuration item type ids and no RuleId.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class CreateIssueCITypeConditionCommand : CreateConditionCommand
    {
        [Required(ErrorMessage = GeneralConstants.YouShouldFillOutAMessage)]
        public string FieldName { get; set; }

        /// <summary>
        /// Required rejects only a null list. An empty list still passes.
        /// </summary>
        [Required(ErrorMessage = GeneralConstants.YouShouldFillOutAMessage)]
        public List<Guid> ConfigurationItemTypeIds { get; set; }
    }
}
