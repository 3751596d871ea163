/*
 * Holds one history entry for an asset: the asset in grid form, the old and new Ids, several
 * timestamps and an integer operation code.
 */
using System;

namespace Pelbefen.Web.DTO.CMDB.Asset
{
	public class AssetFullHistoryGridInlineDto
	{
		public  AssetGridInlineDto Asset { get; set; }
		public Guid? OldValueId { get; set; }
		public Guid? NewValueId { get; set; }
		public DateTime? CreatedDate { get; set; }
		public DateTime? RemovedDate { get; set; }
		public DateTime? ModifiedAt { get; set; }
		public int OperationType { get; set; }
		public DateTime? OperationDate { get; set; }

	}
}
