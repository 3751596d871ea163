/*
 * Creates a condition that matches users by a list of job title strings.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.UserConditionDefinition.Commands
{
	public class CreateUserHasJobTitleUserConditionDefinitionCommand : CreateUserConditionDefinitionCommand
	{
		/// <summary>
		/// Null fails validation; an empty list passes.
		/// </summary>
		[Required]
		public List<string> JobTitles { get; set; }
	}
}
