/*
 * Updates a conditional group's name, check mode, module and condition definitions in one request.
 */
using Pelbefen.Utilities;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.Core.UserConditionalGroup.Commands
{
	public class UpdateUserConditionalGroupCommand : UpdateCommand
	{
		#region Public Properties

		/// <summary>
		/// No validation attributes are present, so Name and Description may arrive null or empty.
		/// </summary>
		public string Name { get; set; }
		public string Description { get; set; }
		public UserConditionalGroupCheckMode CheckMode { get; set; }
		public MHModule Module { get; set; }

		/// <summary>
		/// Definitions arrive as plain strings rather than as the typed update-condition commands,
		/// and nothing here checks their content.
		/// </summary>
		public List<string> ConditionDefinitionSerializedList { get; set; }

		#endregion Public Properties
	}
}
