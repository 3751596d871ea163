/*
 * Creates a condition that pairs an attribute definition id with a string value.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.UserConditionDefinition.Commands
{
	public class CreateUserEmailAddressUserConditionDefinitionCommand : CreateUserConditionDefinitionCommand
	{
		[Required]
		public Guid AttributeDefinitionId { get; set; }
		/// <summary>
		/// Has no validation attribute, so a null or empty value passes.
		/// </summary>
		public string Value { get; set; }
	}
}
