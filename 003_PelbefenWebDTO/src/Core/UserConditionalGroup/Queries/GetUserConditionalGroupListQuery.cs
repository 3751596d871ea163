/*
 * List query with an optional module and an optional user identity id; each is null when not
 * given.
 */
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.Core.UserConditionalGroup.Queries
{
	public class GetUserConditionalGroupListQuery : BaseListQuery
	{
		public MHModule? Module { get; set; }

		public Guid? UserIdentityId { get; set; }
	}
}
