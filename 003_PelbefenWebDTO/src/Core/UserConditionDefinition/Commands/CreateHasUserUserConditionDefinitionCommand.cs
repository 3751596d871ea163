/*
 * Request body for creating a condition that matches users listed by id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.UserConditionDefinition.Commands
{
	public class CreateHasUserUserConditionDefinitionCommand : CreateUserConditionDefinitionCommand
	{
		/// <summary>
		/// Only a null list fails [Required]; an empty list passes.
		/// </summary>
		[Required]
		public List<Guid> UserIds { get; set; }
	}
}
