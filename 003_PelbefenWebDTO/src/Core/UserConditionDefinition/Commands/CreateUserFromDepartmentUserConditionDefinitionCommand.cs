/*
 * Creates a condition that matches users by a list of department strings.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.UserConditionDefinition.Commands
{
	public class CreateUserFromDepartmentUserConditionDefinitionCommand : CreateUserConditionDefinitionCommand
	{
		/// <summary>
		/// Null fails validation; an empty list passes.
		/// </summary>
		[Required]
		public List<string> Departments { get; set; }
	}
}
