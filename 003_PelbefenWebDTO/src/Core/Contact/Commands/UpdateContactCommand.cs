/*
 * Update request for a contact, keyed by the inherited Id, with only attribute values.
 */
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.Contact.Commands
{
	public class UpdateContactCommand : UpdateCommand
	{
		public List<AttributeValueForManipulationDto>? AttributeValues { get; set; }
	}
}
