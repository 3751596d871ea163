/*
 * Updates a group-membership condition that carries group ids and a group name pattern.
 */
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.UserConditionDefinition.Commands
{
	public class UpdateUserHasGroupUserConditionDefinitionCommand : UpdateUserConditionDefinitionCommand
	{
		/// <summary>
		/// Neither this property nor UserGroupNameRegex is required, so both may arrive null.
		/// </summary>
		public List<Guid> UserGroupIds { get; set; }
		public string UserGroupNameRegex { get; set; }
	}
}
