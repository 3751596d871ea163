/*
 * Single-asset query that adds nothing to BaseQuery.
 */
using MediatR;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.Asset.Queries
{
	public class GetAssetQuery : BaseQuery
	{
	}
}
