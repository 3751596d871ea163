/*
 * Carries the new asset type Id, on top of UpdateCommand's fields.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.CMDB.Asset.Commands
{
	public class ChangeAssetTypeCommand : UpdateCommand
	{
		public Guid AssetTypeId { get; set; }
	}
}
