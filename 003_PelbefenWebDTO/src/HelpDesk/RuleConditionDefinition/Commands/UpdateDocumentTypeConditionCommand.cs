/*
 * Update payload that adds a required list of document type ids to the shared condition fields.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateDocumentTypeConditionCommand : UpdateConditionCommand {
        /// <summary>
        /// Required fails on null but accepts an empty list.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public List<Guid> DocumentTypeIds { get; set; }
    }
}
