/*
 * MediatR request for one AssetId, answered with a string.
 */
using MediatR;
using System;

namespace Pelbefen.Web.DTO.CMDB.Asset.Queries
{
	public class GetAssetNameByIdQuery : IRequest<string>
	{
		public Guid AssetId { get; set; }
	}
}
