/*
 * MediatR request for one AssetId, answered with an ICommandResult rather than a typed list.
 */
using MediatR;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.CMDB.Asset.Queries
{
	public class GetAssetRemoteConnectionsListQuery : IRequest<ICommandResult>
	{
		public Guid AssetId { get; set; }
	}
}
