/*
 * Condition data pairing a FieldName with the AssetIds to match. Both must be present for
 * validation to pass.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands
{
    public class CreateIssueAssetConditionCommand
        : CreateConditionCommand
    {
        /// <summary>
        /// Null, empty or whitespace-only text fails.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public string FieldName { get; set; }

        /// <summary>
        /// An empty list is accepted; only null fails.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public List<Guid> AssetIds { get; set; }
    }
}
