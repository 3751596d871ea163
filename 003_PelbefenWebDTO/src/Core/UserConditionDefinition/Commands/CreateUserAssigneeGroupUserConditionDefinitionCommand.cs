/*
 * Request body for creating an assignee-group condition from group ids plus a flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.UserConditionDefinition.Commands
{
	public class CreateUserAssigneeGroupUserConditionDefinitionCommand : CreateUserConditionDefinitionCommand
	{
		/// <summary>
		/// Required even when MyAssigneeGroup is true; an empty list passes and a null one does
		/// not.
		/// </summary>
		[Required]
		public List<Guid> UserAssigneeGroupIds { get; set; }
		/// <summary>
		/// Binds as false when the request omits it.
		/// </summary>
		public bool MyAssigneeGroup { get; set; }
	}
}
