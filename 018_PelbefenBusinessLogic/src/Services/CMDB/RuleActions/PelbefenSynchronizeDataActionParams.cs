/*
 * Carries the settings for synchronizing data with a Pelbefen instance: data sources, login,
 * instance URL, an id and an SSL flag.
 */
using Pelbefen.Shared.Cryptography;

namespace Pelbefen.BusinessLogic.Services.CMDB.RuleActions;

public class PelbefenSynchronizeDataActionParams
{
    public string[] DataSource { get; set; }
    public string Username { get; set; }
    public string EncryptedPassword { get; set; }
    public string PelbefenInstanceUrl { get; set; }
    public Guid DralaDexId { get; set; }
    public bool DisableSSL { get; set; }


    /// <summary>
    /// Overwrites the property in place, so after one call EncryptedPassword holds the decrypted
    /// text.
    /// </summary>
    public void DecryptPassword()
    {
        EncryptedPassword = SecretCryptography.Decrypt(EncryptedPassword);
    }
}
