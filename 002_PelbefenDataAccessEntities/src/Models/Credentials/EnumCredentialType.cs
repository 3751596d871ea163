namespace Pelbefen.DataAccess.Entities.Models.Credentials;

public enum EnumCredentialType
{
    None = 0
}
