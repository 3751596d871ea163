/*
 * List query with an optional person id, group ids, type and an excluded person id, plus a flag
 * for descriptions.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.Core.UserGroup.Queries
{
	public class GetUserGroupForListDataQuery : BaseListQuery
	{
		public Guid? PersonId { get; set; }
		public List<Guid> UserGroupIds { get; set; }
		/// <summary>
		/// A raw int rather than the UserGroupType enum used by the commands and the DTO.
		/// </summary>
		public int? Type { get; set; }
		public Guid? ExcludeAssignedToPersonId { get; set; }
		/// <summary>
		/// Stays false unless the caller sets it.
		/// </summary>
		public bool WithDescription { get; set; } = false;
	}
}
