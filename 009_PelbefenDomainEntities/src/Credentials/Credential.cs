/*
 * Named credential whose type-specific settings live as JSON text in Data. GetCredentialData
 * deserializes that text into the requested CredentialData subtype without checking it against
 * CredentialType.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared.Credentials;
using Newtonsoft.Json;

namespace Pelbefen.Domain.Entities.Credentials;

public class Credential : BaseModel
{
    public string Name
    {
        get;
        set;
    }

    public string Description
    {
        get;
        set;
    }

    public bool Enabled
    {
        get;
        set;
    }

    public Shared.CredentialType CredentialType
    {
        get;
        set;
    }

    public string Data
    {
        get;
        set;
    }

    public T GetCredentialData<T>() where T : CredentialData
    {
        return JsonConvert.DeserializeObject<T>(Data);
    }
}
