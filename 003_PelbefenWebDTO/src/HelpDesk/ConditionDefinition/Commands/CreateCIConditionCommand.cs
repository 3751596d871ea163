/*
 * Command data for a condition over a required list of CIIds, with an optional CITypeId next to
 * it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands
{
    public class CreateCIConditionCommand
        : CreateConditionCommand
    {
        /// <summary>
        /// Only null fails here; an empty list passes validation.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public List<Guid> CIIds { get; set; }

        public Guid? CITypeId { get; set; }

    }
}
