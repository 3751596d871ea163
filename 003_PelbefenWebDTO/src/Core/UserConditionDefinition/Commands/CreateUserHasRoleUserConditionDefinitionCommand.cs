/*
 * Creates a condition that matches users by a list of role ids.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.UserConditionDefinition.Commands
{
	public class CreateUserHasRoleUserConditionDefinitionCommand : CreateUserConditionDefinitionCommand
	{
		/// <summary>
		/// Null fails validation; an empty list passes.
		/// </summary>
		[Required]
		public List<Guid> RoleIds { get; set; }
	}
}
