/*
 * Shared base payload for creating a condition. It holds the name, the operator, the condition
 * kind, optional parent links and evaluation flags. Several request types in this document extend
 * it directly and add their own target fields.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands
{
    public class CreateConditionCommand : CreateCommand
    {
        /// <summary>
        /// {0} is replaced with the property's display name. Required also rejects empty and
        /// whitespace-only strings.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
        public string Name { get; set; }

        /// <summary>
        /// Kept as free text of up to 255 characters. Which operator spellings are allowed is not
        /// checked here.
        /// </summary>
        [Required(ErrorMessage = "You should fill out a {0}.")]
        [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
        public string Operator { get; set; }

        public ConditionKind ConditionKind { get; set; }

        /// <summary>
        /// Both parent links are nullable, so a condition can be created with no parent workflow
        /// node and no parent condition.
        /// </summary>
        public Guid? ParentWorkflowNodeId { get; set; }

        public Guid? ParentConditionId { get; set; }

        public bool ParentConditionResult { get; set; }

        public Guid? LeftOperandAttributeId { get; set; }

        public bool PendingForExpectedResult { get; set; }

        public bool ExpectedResult { get; set; }

        public bool PeriodicCheckEnabled { get; set; }
    }
}
