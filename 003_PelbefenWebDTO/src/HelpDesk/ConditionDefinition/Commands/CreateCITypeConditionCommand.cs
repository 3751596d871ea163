/*
 * Command data for creating a condition that matches a list of CI type ids, on top of
 * CreateConditionCommand.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands
{
    public class CreateCITypeConditionCommand
        : CreateConditionCommand
    {
        /// <summary>
        /// Only a null list is rejected; an empty list passes.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public List<Guid> CITypeIds { get; set; }

    }
}
