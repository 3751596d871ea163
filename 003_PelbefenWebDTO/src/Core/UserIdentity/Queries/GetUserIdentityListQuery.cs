/*
 * List query with an optional login id and an optional person id.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.Core.UserIdentity.Queries
{
	public class GetUserIdentityListQuery : BaseListQuery
	{
		public Guid? LoginId { get; set; }

		public Guid? PersonId { get; set; }
	}
}
