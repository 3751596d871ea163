/*
 * Read model for a conditional group: its name, check mode and module, plus the full list of its
 * condition definitions.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.UserConditionDefinition;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.Core.UserConditionalGroup
{
	public class UserConditionalGroupDto : BaseDto
	{
		#region Public Properties

		public Guid Id { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public UserConditionalGroupCheckMode CheckMode { get; set; }
		public MHModule Module { get; set; }
		/// <summary>
		/// A nullable Guid kept separate from Id.
		/// </summary>
		public Guid? SystemTypeCode { get; set; }

		/// <summary>
		/// Each entry's UserConditionalGroup can point back to this group, so the two types nest
		/// inside each other.
		/// </summary>
		public List<UserConditionDefinitionDto> ConditionDefinitions { get; set; }

		#endregion Public Properties
	}
}
