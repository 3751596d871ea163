/*
 * Shared fields that every create-condition command inherits; each subclass adds its own operand
 * data.
 */
using System.ComponentModel.DataAnnotations;
using System;

namespace Pelbefen.Web.DTO.Core.UserConditionDefinition.Commands
{
	public class CreateUserConditionDefinitionCommand : Common.Commands.CreateCommand
	{
		/// <summary>
		/// [Required] on a string rejects null, empty and whitespace-only values.
		/// </summary>
		[Required]
		public string Name { get; set; }
		public string Description { get; set; }
		[Required]
		public string Operator { get; set; }
		/// <summary>
		/// Because the type is nullable, [Required] rejects a missing group id.
		/// </summary>
		[Required]
		public Guid? UserConditionalGroupId { get; set; }
	}
}
