/*
 * Request payload for creating a rule condition over asset organizational structures, given as a
 * list of identifiers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class CreateAssetOrganizationalStructureConditionCommand : CreateConditionCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid RuleId { get; set; }

        /// <summary>
        /// Has no validation attribute, so a null or empty list passes model validation.
        /// </summary>
        public List<Guid> AssetOrganizationalStructureIds { get; set; }
    }
}
