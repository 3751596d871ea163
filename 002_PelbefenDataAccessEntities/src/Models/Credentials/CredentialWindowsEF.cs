using System.ComponentModel.DataAnnotations;

namespace Pelbefen.DataAccess.Entities.Models.Credentials;

/// Database entity for Windows credentials.
public class CredentialWindowsEF : SoftDeleteEntity
{
	/// Identifier of the associated credential entity, if any (a Windows credential is saved on its own).
	public Guid? CredentialId { get; set; }

	/// Name of the Windows credential.
	[StringLength(255)]
	public String Name { get; set; }

	/// Navigation property to the related `CredentialEF`.
	public CredentialEF? CredentialEF { get; set; }

	/// Description or label for the Windows account.
	[StringLength(50)]
	public String? Description { get; set; }

	/// Whether the Windows account should be auto-logged on.
	public Boolean DefaultLogin { get; set; }

	/// Windows domain associated with the account (if applicable).
	[StringLength(50)]
	public String? Domain { get; set; }

	/// Windows account password (clear-text in memory or storage as required by the application).
	[StringLength(256)]
	public String? Password { get; set; }

	/// Windows account username.
	[StringLength(50)]
	[AutoGenerateRandomString(Length = 30, IncludeUppercase = true, IncludeLowercase = true, IncludeNumbers = true, IncludeSymbols = true)]
	public String Username { get; set; }
}
