/*
 * MediatR request for one group id whose handler returns a list of Guids.
 */
using MediatR;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.Core.UserGroup.Queries
{
	public class GetUserGroupMemberIdsQuery : IRequest<List<Guid>>
	{
		public Guid UserGroupId { get; set; }
	}
}
