/*
 * Condition create command with a required RuleId and a list of selected attribute ids, which are
 * held as strings rather than Guids.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class CreateLastUpdatedAssetAttributeConditionCommand : CreateConditionCommand
    {
        [Required(ErrorMessage = GeneralConstants.YouShouldFillOutAMessage)]
        public Guid RuleId { get; set; }
        public List<string> SelectedAttributeIds { get; set; }
    }
}
