/*
 * One set of SNMP connection settings: port, protocol version and read and write communities. It
 * also holds the context name, user name, and authentication and encryption settings, with the
 * protocol and encryption kinds stored as nullable integers. Default is a nullable flag on the set
 * itself.
 */
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.Credentials;

public class CredentialSnmp : BaseModel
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

    public int PortNumber
    {
        get;
        set;
    }

    public int ProtocolVersion
    {
        get;
        set;
    }

    public string ReadCommunity
    {
        get;
        set;
    }

    public string WriteCommunity
    {
        get;
        set;
    }

    public string ContextName
    {
        get;
        set;
    }

    public string UserName
    {
        get;
        set;
    }

    public int? AuthenticationProtocol
    {
        get;
        set;
    }

    public string AuthenticationPassword
    {
        get;
        set;
    }

    public int? EncryptionType
    {
        get;
        set;
    }

    public string EncryptionPassword
    {
        get;
        set;
    }

    public bool? Default
    {
        get;
        set;
    }
}
