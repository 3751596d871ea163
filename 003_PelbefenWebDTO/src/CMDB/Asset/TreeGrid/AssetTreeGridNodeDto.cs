using System;

namespace Pelbefen.Web.DTO.CMDB.Asset.TreeGrid
{
	/// <summary>
	/// Client-friendly tree/grid line (organization, folder type, or asset).
	/// </summary>
	public class AssetTreeGridNodeDto
	{
		/// <summary>
		/// Node ids are strings, so organization, type and asset nodes can share one id space;
		/// ParentNodeId links a row to its parent.
		/// </summary>
		public string NodeId { get; set; }
		public string ParentNodeId { get; set; }
		public AssetTreeNodeKind Kind { get; set; }
		public string Label { get; set; }
		public bool HasChildren { get; set; }
		public Guid? OrganizationId { get; set; }
		public Guid? AssetTypeId { get; set; }
		public Guid? AssetId { get; set; }
		public bool IsLeafType { get; set; }
		/// <summary>
		/// Populated for <see cref="AssetTreeNodeKind.Asset"/> rows (reuse operational grid columns).
		/// </summary>
		public AssetGridInlineDto Asset { get; set; }
	}
}
