/*
 * Carries the data for creating a person as a MediatR request through CreateCommand. It has first
 * and last names that are required and capped at 255 characters, optional attribute values, and
 * optional nested login and organization-person data.
 */
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.OrganizationPerson;
using Pelbefen.Web.DTO.Core.UserLogin;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.CMDB.Person.Commands
{
	public class CreatePersonCommand : CreateCommand
	{
		/// <summary>
		/// CreateCommand has no Id of its own, unlike UpdateCommand and DeleteCommand, so this
		/// class declares one for the person being created.
		/// </summary>
		public Guid Id { get; set; }

		[Required(ErrorMessage = "You should fill out a {0}.")]
		[MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
		public string FirstName { get; set; }

		[Required(ErrorMessage = "You should fill out a {0}.")]
		[MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
		public string LastName { get; set; }

		public string FullName { get; set; }

		public bool Disabled { get; set; }

		public List<AttributeValueForManipulationDto>? AttributeValueList { get; set; }

		public bool AddNewConfigurationItemOfPersonType { get; set; }

		public Guid? OrganizationId { get; set; }

		public UserLoginForManipulationDto? UserLogin { get; set; }

		public OrganizationPersonForManipulationDto? OrganizationPerson { get; set; }
	}
}
