/*
 * Links the assets listed in AssetIds to the single asset AssetId.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.CMDB.Asset.Commands
{
	public class AssignAssetsToAssetCommand : CreateCommand
	{
		[Required(ErrorMessage = "You should fill out a {0}.")]
		public Guid AssetId { get; set; }
		[Required(ErrorMessage = "You should fill out a {0}.")]
		public List<Guid> AssetIds { get; set; }
		/// <summary>
		/// ChildRelationType is true unless the sender sets it to false, so omitting it from input
		/// keeps the default of true.
		/// </summary>
		public bool ChildRelationType { get; set; } = true;
	}
}
