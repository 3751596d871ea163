/*
 * Creates a condition that compares an attribute against a numeric threshold.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.UserConditionDefinition.Commands
{
	public class CreateUserFromOrganizationNumericAttributeUserConditionDefinitionCommand : CreateUserConditionDefinitionCommand
	{
		[Required]
		public Guid AttributeDefinitionId { get; set; }
		/// <summary>
		/// A double with no range check; it binds as 0 when omitted.
		/// </summary>
		public double ThresholdValue { get; set; }
	}
}
