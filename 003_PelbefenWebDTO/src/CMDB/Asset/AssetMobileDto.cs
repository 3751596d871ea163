/*
 * Holds a reduced asset shape with identity, purchase data, the user's name, a location structure
 * Id and an organizational structure name. The user and structure appear as names rather than Ids,
 * apart from the location structure.
 */
using System;

using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.CMDB.Asset
{
	/// <summary>
	/// Light version of AssetDto for Mobile use
	/// </summary>
	public class AssetMobileDto : BaseDto
	{
		/// <summary>
		/// Id is nullable here, unlike AssetTypeId, which reads Guid.Empty when it is not set.
		/// </summary>
		public Guid? Id { get; set; }
		public string Name { get; set; }
		public string Model { get; set; }
		public string Vendor { get; set; }
		public string Distributor { get; set; }
		public string SerialNo { get; set; }
		public string PartNo { get; set; }
		public string InventoryNo { get; set; }
		public DateTime? PurchaseDate { get; set; }
		public string PurchaseInvoiceNo { get; set; }
		public float? PurchaseGrossValue { get; set; }
		public string UsedByName { get; set; }
		public Guid? LocationStructureId { get; set; }
		public string OrganizationalStructureName { get; set; }
		public string Description { get; set; }
		public Guid AssetTypeId { get; set; }

	}
}
