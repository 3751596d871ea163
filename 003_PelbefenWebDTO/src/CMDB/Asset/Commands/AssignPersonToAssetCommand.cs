/*
 * Assigns PersonId to an asset in the role given by Type. It can optionally also set the
 * organizational structure, the location structure, the location text and the cost center.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.CMDB.Asset.Commands
{
	public class AssignPersonToAssetCommand : UpdateCommand
	{	
		public Guid PersonId { get; set; }
		public AssestAssigneePersonType Type { get; set; }
		public Guid? OrganizationalStructureId { get; set; }
		public Guid? LocationStructureId { get; set; }
		public string Location { get; set; }
		public string CostCenter { get; set; }	
	}
}
