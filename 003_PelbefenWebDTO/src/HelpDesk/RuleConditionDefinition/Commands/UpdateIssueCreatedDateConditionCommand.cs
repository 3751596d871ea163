/*
 * Update payload that adds an optional field name and a time span threshold to the shared
 * condition fields.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.ComponentModel.DataAnnotations;
namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands {
    public class UpdateIssueCreatedDateConditionCommand : UpdateConditionCommand {
        public string FieldName { get; set; }

        /// <summary>
        /// This is a non-nullable TimeSpan, so an unset threshold is TimeSpan.Zero.
        /// </summary>
        public TimeSpan ThresholdTimeValue { get; set; }
    }
}
