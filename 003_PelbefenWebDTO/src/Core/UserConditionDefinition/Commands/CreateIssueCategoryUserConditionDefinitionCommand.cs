/*
 * Request body for creating a condition over a set of issue category ids.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.UserConditionDefinition.Commands
{
	public class CreateIssueCategoryUserConditionDefinitionCommand : CreateUserConditionDefinitionCommand
	{
		/// <summary>
		/// [Required] rejects a null list but accepts an empty one.
		/// </summary>
		[Required]
		public List<Guid> IssueCategoryIds { get; set; }
	}
}
