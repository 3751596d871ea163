/*
 * Condition data pairing a FieldName with the AssetTypeIds to match. Both are checked by
 * validation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.ConditionDefinition.Commands
{
    public class CreateIssueAssetTypeConditionCommand
        : CreateConditionCommand
    {

        /// <summary>
        /// Null, empty or whitespace-only names are rejected.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public string FieldName { get; set; }

        /// <summary>
        /// Only null fails; an empty list passes.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public List<Guid> AssetTypeIds { get; set; }
    }
}
