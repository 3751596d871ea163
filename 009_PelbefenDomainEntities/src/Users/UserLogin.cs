using System.Security.Cryptography;
using System.Text;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.DataSources;
using Pelbefen.Shared;

namespace Pelbefen.Domain.Entities.Users;

/// <summary>
/// A login (user name and password, or a directory account) that signs in to its identities.
/// Local passwords are kept as a salted PBKDF2 hash; imported MD5 and SHA-1 hashes are checked as
/// stored. The two-factor secret is kept as Base32 text.
/// </summary>
public class UserLogin : BaseModel
{
    private const int SaltSize = 16;
    private const int HashSize = 32;
    private const int Iterations = 100_000;
    private const string QrCodeIssuer = "Pelbefen";

    public UserLogin()
    {
        UserIdentity = new List<UserIdentity>();
    }

    public PasswordEncryptionMethod PasswordEncryptionMethod { get; set; }
    public string ProviderName { get; set; }
    public string Username { get; set; }
    public string EmailAddress { get; set; }
    public string PasswordHash { get; set; }
    public string PasswordSalt { get; set; }
    public string ProviderKey { get; set; }
    public string SecretKey2FA { get; set; }
    public string DirectoryServiceDn { get; set; }
    public bool? DirectoryServiceDisabled { get; set; }
    public string DirectoryServiceObjectId { get; set; }
    public string ExternalKey { get; set; }
    public Guid? DefaultUserIdentityId { get; set; }
    public UserIdentity DefaultUserIdentity { get; set; }
    public Guid? DomainControllerId { get; set; }
    public DomainController DomainController { get; set; }
    public Guid? DirectoryServiceSynchronizationConfigurationId { get; set; }
    public Guid? DatabaseConnectionId { get; set; }
    public bool Disabled { get; set; }
    public bool Enable2FAuth { get; set; }
    public bool IsPasswordAutomaticallyGenerated { get; set; }
    public DateTime? LastLoginDate { get; set; }
    public DateTime? RemovedDate { get; set; }
    public Guid? RemovedById { get; set; }
    public Person RemovedBy { get; set; }
    public DateTime? CreatedDate { get; set; }
    public DateTime? UpdatedDate { get; set; }

    public List<UserIdentity> UserIdentity { get; set; }

    /// <summary>
    /// Stores a new local password as a salted hash.
    /// </summary>
    public void SetPassword(string password)
    {
        byte[] salt = RandomNumberGenerator.GetBytes(SaltSize);
        PasswordSalt = Convert.ToBase64String(salt);
        PasswordHash = Convert.ToBase64String(Hash(password ?? string.Empty, salt));
        PasswordEncryptionMethod = PasswordEncryptionMethod.Default;
        IsPasswordAutomaticallyGenerated = false;
    }

    /// <summary>
    /// Replaces the password with a random one nobody knows, marking it as generated.
    /// </summary>
    public void SetAutomaticallyGeneratedPassword()
    {
        SetPassword(automaticallyGeneratedPassword = Convert.ToBase64String(RandomNumberGenerator.GetBytes(24)));
        IsPasswordAutomaticallyGenerated = true;
    }

    // The plain generated password is kept in memory only (never stored), so that the code that
    // generated it can hand it on once, e.g. in the new person's e-mail.
    private string automaticallyGeneratedPassword;

    /// <summary>
    /// The plain password that <see cref="SetAutomaticallyGeneratedPassword"/> generated on this
    /// instance; empty for a login loaded from storage, whose generated password only its hash
    /// keeps.
    /// </summary>
    public string GetAutomaticallyGeneratedPassword() => automaticallyGeneratedPassword ?? string.Empty;

    /// <summary>
    /// Checks a plain password against the stored hash, by the method the hash was made with.
    /// A login without a stored hash accepts no password.
    /// </summary>
    public bool ValidatePassword(string password)
    {
        if (string.IsNullOrEmpty(PasswordHash) || password is null)
            return false;

        switch (PasswordEncryptionMethod)
        {
            case PasswordEncryptionMethod.MD5:
                return ValidatePasswordHash(Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(password))));
            case PasswordEncryptionMethod.Sha1:
                return ValidatePasswordHash(Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(password))));
            default:
                if (string.IsNullOrEmpty(PasswordSalt))
                    return false;
                byte[] expected;
                try
                {
                    expected = Convert.FromBase64String(PasswordHash);
                }
                catch (FormatException)
                {
                    return false;
                }
                byte[] actual = Hash(password, Convert.FromBase64String(PasswordSalt));
                return CryptographicOperations.FixedTimeEquals(actual, expected);
        }
    }

    /// <summary>
    /// Compares an already hashed password (hex text, any case) with the stored hash.
    /// </summary>
    public bool ValidatePasswordHash(string passwordHash)
    {
        if (string.IsNullOrEmpty(PasswordHash) || string.IsNullOrEmpty(passwordHash))
            return false;

        return CryptographicOperations.FixedTimeEquals(
            Encoding.ASCII.GetBytes(PasswordHash.ToUpperInvariant()),
            Encoding.ASCII.GetBytes(passwordHash.ToUpperInvariant()));
    }

    /// <summary>
    /// Makes a new random 160-bit two-factor secret.
    /// </summary>
    public void GenerateSecretKey2FA()
    {
        SecretKey2FA = Base32Encode(RandomNumberGenerator.GetBytes(20));
    }

    public void SetSecretKey(string key)
    {
        SecretKey2FA = string.IsNullOrWhiteSpace(key) ? null : key.Replace(" ", string.Empty).ToUpperInvariant();
    }

    public string GetSecretKey()
    {
        return SecretKey2FA;
    }

    /// <summary>
    /// The otpauth address an authenticator app reads from a QR code; null without a secret.
    /// </summary>
    public string GetQrCodeUri()
    {
        if (string.IsNullOrEmpty(SecretKey2FA))
            return null;

        string account = Uri.EscapeDataString(Username ?? EmailAddress ?? string.Empty);
        string issuer = Uri.EscapeDataString(QrCodeIssuer);
        return $"otpauth://totp/{issuer}:{account}?secret={SecretKey2FA}&issuer={issuer}";
    }

    private static byte[] Hash(string password, byte[] salt)
    {
        return Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(password), salt, Iterations, HashAlgorithmName.SHA256, HashSize);
    }

    private static string Base32Encode(byte[] data)
    {
        const string alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567";
        var result = new StringBuilder((data.Length * 8 + 4) / 5);
        int buffer = 0;
        int bits = 0;
        foreach (byte b in data)
        {
            buffer = (buffer << 8) | b;
            bits += 8;
            while (bits >= 5)
            {
                result.Append(alphabet[(buffer >> (bits - 5)) & 31]);
                bits -= 5;
            }
        }
        if (bits > 0)
            result.Append(alphabet[(buffer << (5 - bits)) & 31]);
        return result.ToString();
    }

    // Commonly used passwords refused when the policy's popular-password check is on.
    private static readonly HashSet<string> PopularPasswords = new(StringComparer.OrdinalIgnoreCase)
    {
        "123456", "123456789", "12345678", "12345", "1234567", "1234567890", "111111", "000000",
        "password", "password1", "password123", "qwerty", "qwerty123", "qwertyuiop", "abc123",
        "iloveyou", "admin", "admin123", "welcome", "letmein", "monkey", "dragon", "sunshine",
        "football", "princess", "1q2w3e4r", "zaq12wsx", "haslo", "haslo123", "Passw0rd", "P@ssw0rd"
    };

    /// <summary>
    /// Checks a password against the policy limits. Returns the broken rules, or only
    /// <see cref="EUserLoginPasswordPolicyValidation.None"/> when the password passes.
    /// </summary>
    public Task<List<EUserLoginPasswordPolicyValidation>> ValidatePasswordPolicy(string password, int minPasswordLength, int maxPasswordLength,
        int minUpperCase, int minLowerCase, int minNumeric, int minSymbols, int minLetters, bool searchInTopPopularPasswords)
    {
        password ??= string.Empty;
        var result = new List<EUserLoginPasswordPolicyValidation>();
        if (password.Length < minPasswordLength) result.Add(EUserLoginPasswordPolicyValidation.MinPasswordLength);
        if (maxPasswordLength > 0 && password.Length > maxPasswordLength) result.Add(EUserLoginPasswordPolicyValidation.MaxPasswordLength);
        if (password.Count(char.IsUpper) < minUpperCase) result.Add(EUserLoginPasswordPolicyValidation.MinUpperCase);
        if (password.Count(char.IsLower) < minLowerCase) result.Add(EUserLoginPasswordPolicyValidation.MinLowerCase);
        if (password.Count(char.IsDigit) < minNumeric) result.Add(EUserLoginPasswordPolicyValidation.MinNumeric);
        if (password.Count(c => !char.IsLetterOrDigit(c) && !char.IsWhiteSpace(c)) < minSymbols) result.Add(EUserLoginPasswordPolicyValidation.MinSymbols);
        if (password.Count(char.IsLetter) < minLetters) result.Add(EUserLoginPasswordPolicyValidation.MinLetters);
        if (searchInTopPopularPasswords && PopularPasswords.Contains(password)) result.Add(EUserLoginPasswordPolicyValidation.Popular);
        if (result.Count == 0) result.Add(EUserLoginPasswordPolicyValidation.None);
        return Task.FromResult(result);
    }
}
