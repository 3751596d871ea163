/*
 * Update request for a person, keyed by the Id inherited from UpdateCommand. The name rules match
 * the create command, but it carries no login, organization or configuration-item options.
 */
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.CMDB.Person.Commands
{
	public class UpdatePersonCommand : UpdateCommand
	{
		/// <summary>
		/// Required rejects a null, empty or whitespace value, and {0} in the message becomes the
		/// property name.
		/// </summary>
		[Required(ErrorMessage = "You should fill out a {0}.")]
		[MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
		public string FirstName { get; set; }

		[Required(ErrorMessage = "You should fill out a {0}.")]
		[MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
		public string LastName { get; set; }

		public string FullName { get; set; }

		public bool Disabled { get; set; }

		public List<AttributeValueForManipulationDto>? AttributeValueList { get; set; }
	}
}
