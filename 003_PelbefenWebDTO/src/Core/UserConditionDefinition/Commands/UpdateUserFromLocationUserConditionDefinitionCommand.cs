/*
 * Updates a condition that matches users by a list of location strings.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.UserConditionDefinition.Commands
{
	public class UpdateUserFromLocationUserConditionDefinitionCommand : UpdateUserConditionDefinitionCommand
	{
		/// <summary>
		/// Null fails validation; an empty list passes.
		/// </summary>
		[Required]
		public List<string> Locations { get; set; }
	}
}
