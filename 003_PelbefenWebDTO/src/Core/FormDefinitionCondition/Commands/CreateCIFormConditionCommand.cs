/*
 * Extends the CI condition create command with the id of the form definition the condition belongs
 * to.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.Core.FormDefinitionCondition.Commands
{
    public class CreateCIFormConditionCommand : CreateCIConditionCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid FormDefinitionId { get; set; }
    }
}
