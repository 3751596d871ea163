/*
 * List filter by base CI type Id, with archived and liquidated inclusion flags that both default
 * to false.
 */
using System;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.Asset.Queries
{
	public class GetAssetWithBaseTypeQuery : BaseListQuery
	{
		public Guid? BaseCiTypeId { get; set; }
		public bool includeArchived { get; set; }
		public bool includeLiquidated { get; set; }
	}
}
