/*
 * Creates a conditional group with a check mode, a module and its condition definitions in one
 * request.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.UserConditionalGroup.Commands
{
	public class CreateUserConditionalGroupCommand : CreateCommand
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
		/// Definitions arrive as plain strings rather than as the typed create-condition commands,
		/// and nothing here checks their content.
		/// </summary>
		public List<string> ConditionDefinitionSerializedList { get; set; }

		#endregion Public Properties
	}
}
