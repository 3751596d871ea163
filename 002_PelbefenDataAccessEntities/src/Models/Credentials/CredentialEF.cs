using System.Text.Json;
using Pelbefen.Shared;

namespace Pelbefen.DataAccess.Entities.Models.Credentials;

/// Database entity for system credentials. Sensitive fields are stored encrypted at rest.
public class CredentialEF : EntityWithBasicInfo
{
	/// Navigation collection of SNMP child records for this credential.
	public ICollection<CredentialSnmpEF> CredentialSnmpEFs { get; set; } = null;

	/// Types of credentials supported by the system.
	public CredentialType CredentialType { get; set; }

	/// Encrypted serialized JSON data specific to the credential type.
	public String? CredentialData { get; set; }

	/// Deserializes the encrypted credential data into the specified response type.
	public TResponse? DeserializeCredentialData<TResponse>() where TResponse : CredentialModel
	{
		// Any failure yields null, including a null CredentialData (Deserialize throws on a null
		// string) or malformed JSON. Callers therefore cannot tell a missing payload from an
		// unreadable one.
		try
		{
			return JsonSerializer.Deserialize<TResponse>(CredentialData);
		}
		catch
		{
			return default!;
		}
	}
}
