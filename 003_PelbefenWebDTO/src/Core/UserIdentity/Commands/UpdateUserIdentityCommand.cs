/*
 * Updates a user identity under the same name, description and person rules as the create command.
 */
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.UserIdentity.Commands
{
	public class UpdateUserIdentityCommand : UpdateCommand
	{
		/// <summary>
		/// Null, empty or whitespace fails [Required]; over 255 characters fails with "The Name
		/// shouldn't have more than 255 characters."
		/// </summary>
		[Required(ErrorMessage = "You should fill out a {0}.")]
		[MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
		public string Name { get; set; }

		/// <summary>
		/// Null passes; more than 512 characters fails.
		/// </summary>
		[MaxLength(512, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
		public string Description { get; set; }

		public Guid? LogoFileResourceId { get; set; }

		/// <summary>
		/// Nullable, so [Required] rejects a missing id.
		/// </summary>
		[Required(ErrorMessage = "You should fill out a {0}.")]
		public Guid? PersonId { get; set; }
	}
}
