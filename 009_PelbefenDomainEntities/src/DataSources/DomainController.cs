/*
 * Stores the settings for reaching a directory server: address, port, SSL options, base DN and
 * filters. The password can only be set through SetPassword, which stores it encrypted, and it is
 * read back decrypted.
 */
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared.Cryptography;
using Pelbefen.Shared.DirectoryService;

namespace Pelbefen.Domain.Entities.DataSources;

/// <summary>
/// Keeps ASP.NET Core MVC from treating this class as a controller because of its name suffix.
/// </summary>
[NonController]
public class DomainController:BaseModel
{
    public string Name { get; set; }
  
    public DomainControllerDataSource DataSource { get; set; }
    public string DomainControllerAddress { get; set; }
    public int Port { get; set; }
    public string Username { get; set; }
    public string Password { get; private set; }

    /// <summary>
    /// Yields the decrypted Password. A null Password is passed to Decrypt as an empty string.
    /// </summary>
    public string EncryptedPassword => SecretCryptography.Decrypt(Password ?? string.Empty);

    public void SetPassword(string plainPassword)
    {
        Password = SecretCryptography.Encrypt(plainPassword);
    }

    public bool SSL { get; set; }
    public bool ValidateRemoteCertificate { get; set; }
    public string BaseDN { get; set; }
    public string SearchFilter { get; set; }
    public string FilterOUs { get; set; }
    public int DomainServerType { get; set; }
    public bool Pagination { get; set; }

    public string DisplayValue { get; set; }
}
