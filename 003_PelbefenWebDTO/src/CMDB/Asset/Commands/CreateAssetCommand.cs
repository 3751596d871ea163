/*
 * Creation request with an optional CI type Id and a list of attribute values to apply, on top of
 * CreateCommand's fields.
 */
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.CMDB.Asset.Commands
{
	public class CreateAssetCommand : CreateCommand
	{
		// Form Related
		public Guid? CITypeId { get; set; }
		public List<AttributeValueForManipulationDto> AttributeValueList { get; set; }
	}
}
