/*
 * Carries the location structure Id to assign, on top of UpdateCommand's fields.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.CMDB.Asset.Commands
{
	public class AssignLocationStructureToAssetCommand : UpdateCommand
	{
		public Guid LocationStructureId { get; set; }
	}
}
