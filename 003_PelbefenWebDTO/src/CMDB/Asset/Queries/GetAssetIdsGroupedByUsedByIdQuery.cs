/*
 * MediatR request for the given AssetIds, answered with a dictionary from Guid to a list of Guids.
 */
using MediatR;
using System;
using System.Collections.Generic;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.CMDB.Asset.Queries
{
	public class GetAssetIdsGroupedByUsedByIdQuery: IRequest<Dictionary<Guid, List<Guid>>>
	{
		public List<Guid> AssetIds { get; set; }
	}
}
