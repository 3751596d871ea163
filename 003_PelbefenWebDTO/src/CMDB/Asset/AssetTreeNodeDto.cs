/*
 * Holds one asset tree node: Id and Name, an optional organization, type and user, a children
 * flag, a Count, and an icon given as a string or a file resource Id.
 */
using System;

namespace Pelbefen.Web.DTO.CMDB.Asset
{
	public class AssetTreeNodeDto
	{
		public Guid Id { get; set; }
		public string Name { get; set; }
		public Guid? OrganizationId { get; set; }
		public Guid? AssetTypeId { get; set; }
		public bool hasChildren { get; set; }
		public int Count { get; set; }
		public Guid? UsedById { get; set; }
        public string Icon { get; set; }
		public Guid? IconFileResourceId { get; set; }

    }
}
