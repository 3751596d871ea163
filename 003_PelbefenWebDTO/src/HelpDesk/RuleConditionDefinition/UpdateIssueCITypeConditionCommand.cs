/*
 * Update payload for a CI type condition: the configuration item type identifiers and an optional
 * field name.
 */
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition
{
    public class UpdateIssueCITypeConditionCommand : UpdateConditionCommand
    {
        /// <summary>
        /// Required rejects only a null list; an empty list still passes validation.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public List<Guid> ConfigurationItemTypeIds { get; set; }
        
        public string FieldName { get; set; }
    }
}
