/*
 * Updates a condition that matches users by a list of organizational structure ids.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.UserConditionDefinition.Commands
{
	public class UpdateUserFromOrganizationalStructureConditionDefinitionCommand : UpdateUserConditionDefinitionCommand
	{
		/// <summary>
		/// Null fails validation; an empty list passes.
		/// </summary>
		[Required]
		public List<Guid> OrganizationalStructureIds { get; set; }
	}
}
