/*
 * Registration request with tenant and organization ids, a user name, a password and optional
 * attribute values, sent as a CreateCommand.
 */
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.Account.Commands
{
	public class RegisterAccountCommand : CreateCommand
	{
		public Guid TenantId { get; set; }

		public Guid OrganizationId { get; set; }

		public string UserName { get; set; }

		public string Password { get; set; }

		public List<AttributeValueForManipulationDto>? AttributeValueList { get; set; }
	}
}
