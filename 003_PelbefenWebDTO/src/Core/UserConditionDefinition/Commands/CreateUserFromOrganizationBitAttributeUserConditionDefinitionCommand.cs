/*
 * Creates a condition that pairs an attribute definition id with a bool value.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.UserConditionDefinition.Commands
{
	public class CreateUserFromOrganizationBitAttributeUserConditionDefinitionCommand : CreateUserConditionDefinitionCommand
	{
		[Required]
		public Guid AttributeDefinitionId { get; set; }
		/// <summary>
		/// Binds as false when omitted, so an omitted value and false look the same.
		/// </summary>
		public bool Value { get; set; }
	}
}
