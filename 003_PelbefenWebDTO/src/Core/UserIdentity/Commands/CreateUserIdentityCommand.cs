/*
 * Creates a user identity with a validated name and description, an optional logo file id and a
 * required person id.
 */
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.UserIdentity.Commands
{
	public class CreateUserIdentityCommand : CreateCommand
	{
		#region Properties

		/// <summary>
		/// Null, empty or whitespace fails [Required]; a 300-character name fails with "The Name
		/// shouldn't have more than 255 characters."
		/// </summary>
		[Required(ErrorMessage = "You should fill out a {0}.")]
		[MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
		public string Name { get; set; }

		/// <summary>
		/// Optional, since MaxLength lets null through; more than 512 characters fails with the
		/// same message pattern using 512.
		/// </summary>
		[MaxLength(512, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
		public string Description { get; set; }
		public Guid? LogoFileResourceId { get; set; }

		/// <summary>
		/// Because the type is nullable, [Required] rejects a missing person id.
		/// </summary>
		[Required(ErrorMessage = "You should fill out a {0}.")]
		public Guid? PersonId { get; set; }

		#endregion Properties
	}
}
