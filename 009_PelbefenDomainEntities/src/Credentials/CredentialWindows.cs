/*
 * Named Windows credential stored as a user name and password pair with a description.
 */
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.Credentials;

public class CredentialWindows : BaseModel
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

    public string Username
    {
        get;
        set;
    }

    public string Password
    {
        get;
        set;
    }
}
