/*
 * Creates a condition that pairs an attribute definition id with a list of allowed string values.
 */
using Pelbefen.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.UserConditionDefinition.Commands
{
	public class CreateUserFromOrganizationDictionaryAttributeUserConditionDefinitionCommand : CreateUserConditionDefinitionCommand
	{
		[Required]
		public Guid AttributeDefinitionId { get; set; }
		/// <summary>
		/// {0} becomes the property name, so a null list gives "You should fill out a
		/// DictionaryValues."; an empty list passes.
		/// </summary>
		[Required(ErrorMessage = "You should fill out a {0}.")]
		public List<string> DictionaryValues { get; set; }
	}
}
