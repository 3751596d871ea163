/*
 * Request body for updating a condition that matches users listed by id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.UserConditionDefinition.Commands
{
	public class UpdateHasUserUserConditionDefinitionCommand : UpdateUserConditionDefinitionCommand
	{
		/// <summary>
		/// Null fails validation; an empty list passes.
		/// </summary>
		[Required]
		public List<Guid> UserIds {get; set;}
	}
}
