namespace Pelbefen.DataAccess.Entities.Models.Credentials;

/// <summary>
/// Base of the typed payloads stored as JSON in CredentialEF.CredentialData.
/// </summary>
public abstract class CredentialModel
{
}
