/*
 * List query over user groups with an assignee-group flag, an optional user id, an optional
 * excluded person id and an optional group type.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.Core.UserGroup.Queries
{
	public class GetUserGroupListQuery : BaseListQuery
	{
		/// <summary>
		/// Only Query for AssigneeGroups
		/// </summary>
		public bool AssigneeGroups { get; set; } = false;

		public Guid? UserId { get; set; }
		public Guid? ExcludeAssignedToPersonId { get; set; }
		/// <summary>
		/// A plain int, unlike the UserGroupType enum on the commands.
		/// </summary>
		public int? GroupType { get; set; }
	}
}
