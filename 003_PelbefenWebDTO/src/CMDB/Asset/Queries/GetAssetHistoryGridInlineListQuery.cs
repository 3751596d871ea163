using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.Common;
using System;

namespace Pelbefen.Web.DTO.CMDB.Asset.Queries
{
	// this one will be also used for grid serve side operations!
	public class GetAssetHistoryGridInlineListQuery : BaseListQuery
	{
		/// <summary>
		/// Null leaves the person filter unset.
		/// </summary>
		public Guid? UsedById { get; set; }
		public Guid? ViewDefinitionId { get; set; }

	}
}
