/*
 * MediatR request for a person and a set of asset Ids, answered with a dictionary from Guid to
 * string.
 */
using MediatR;
using System;
using System.Collections.Generic;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.CMDB.Asset.Queries
{
	public class GetListAssetsRelatedByProtocolsToConfirmReturnQuery : IRequest<Dictionary<Guid, string>>
	{
		public Guid PersonId { get; set; }
		public List<Guid> AssetIds { get; set; }
	}
}
