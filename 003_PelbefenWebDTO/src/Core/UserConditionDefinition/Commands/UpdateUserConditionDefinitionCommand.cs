/*
 * Base for the update-condition commands; it adds the same four fields as the create base but puts
 * no [Required] on any of them.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.UserConditionDefinition.Commands
{
	public class UpdateUserConditionDefinitionCommand : UpdateCommand
	{
		#region Public Properties

		/// <summary>
		/// Null, empty or whitespace values all pass validation here, unlike in the create base.
		/// </summary>
		public string Name { get; set; }
		public string Description { get; set; }
		public string Operator { get; set; }
		public Guid? UserConditionalGroupId { get; set; }

		#endregion Public Properties
	}
}
