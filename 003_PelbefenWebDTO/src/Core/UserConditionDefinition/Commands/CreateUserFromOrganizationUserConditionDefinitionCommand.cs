/*
 * Creates a condition that matches users by a list of organization ids.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.UserConditionDefinition.Commands
{
	public class CreateUserFromOrganizationUserConditionDefinitionCommand : CreateUserConditionDefinitionCommand
	{
		/// <summary>
		/// Null fails validation; an empty list passes.
		/// </summary>
		[Required]
		public List<Guid> OrganizationIds { get; set; }
	}
}
