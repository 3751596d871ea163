/*
 * Creation request for a contact whose data is given only as a list of attribute values.
 */
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.Contact.Commands
{
	public class CreateContactCommand : CreateCommand
	{
		public List<AttributeValueForManipulationDto>? AttributeValues { get; set; }
	}
}
