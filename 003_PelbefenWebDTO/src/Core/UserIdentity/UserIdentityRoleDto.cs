/*
 * Links one user identity to one role, with the role's DTO nested and a separate DralaDexId.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.Role;
using System;

namespace Pelbefen.Web.DTO.Core.UserIdentity
{
	public class UserIdentityRoleDto : BaseDto
	{
		public Guid DralaDexId { get; set; }

		public Guid RoleId { get; set; }
		public RoleDto Role { get; set; }

		public Guid UserIdentityId { get; set; }
	}
}
