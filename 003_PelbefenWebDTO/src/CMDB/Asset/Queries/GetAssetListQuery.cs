/*
 * Holds the main asset list filter on top of BaseListQuery; GetAssetGridInlineListQuery builds on
 * it. Most filters are nullable Guids or bool? and can be left null. MyAssets, includeArchived,
 * includeLiquidated and IncludeRelations are plain bools that default to false. Top is an optional
 * int.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Queries;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.CMDB.Asset.Queries
{
	public class GetAssetListQuery : BaseListQuery
	{ 
		/// <summary>
		/// CiTypeId is one optional type, while AssetTypeIds and HierarchyAssetTypeId are separate
		/// type filters, and each can be set on its own.
		/// </summary>
		public Guid? CiTypeId { get; set; }
		public List<Guid> AssetTypeIds { get; set; }
		public Guid? HierarchyAssetTypeId { get; set; }
		public Guid? AssignedToIssueId { get; set; }
		public Guid? AssignedToIssueContextId { get; set; }
		public Guid? WarehouseInventoryLocationId { get; set; }
		public Guid? WarehouseId { get; set; }
		public Guid? UsedById { get; set; }
		public Guid? AgentId { get; set; }
		public bool MyAssets { get; set; }
		public Guid? PersonId { get; set; }
		public Guid? ChildAssetId { get; set; }
		public Guid? ParentAssetId { get; set; }
		public int? Top { get; set; }
		public List<Guid> AssetIds { get; set; } // restrictor - can be used directly with select all too
		public bool includeArchived { get; set; }
		public bool includeLiquidated { get; set; }
		public bool? Assigned { get; set; }
		public bool? Agentable { get; set; }
		public Guid? LicenseInventoryId { get; set; }
		public string ScanSoftwareApplicationName { get; set; }
		public string ScanSoftwareApplicationVersion { get; set; }
		/// <summary>
		/// ScanSoftwareApplicationIds is declared as IList rather than List, so any IList
		/// implementation can be assigned to it.
		/// </summary>
		public IList<Guid> ScanSoftwareApplicationIds { get; set; }
		public bool IncludeRelations { get; set; }
	}
}
