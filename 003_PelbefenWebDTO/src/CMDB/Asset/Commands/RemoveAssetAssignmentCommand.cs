/*
 * Delete request naming both ends of a parent and child asset link; ParentAssetId and AssetId are
 * both marked Required.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.CMDB.Asset.Commands
{
	public class RemoveAssetAssignmentCommand : DeleteCommand
	{
		[Required(ErrorMessage = "You should fill out a {0}.")]
		public Guid ParentAssetId { get; set; }
		[Required(ErrorMessage = "You should fill out a {0}.")]
		public Guid AssetId { get; set; }
	}
}
