using System.Security.Cryptography;
using System.Text;

namespace Pelbefen.Utilities;

/// <summary>
/// Password-based encryption of short settings values (connection string and certificate
/// passwords): AES-128-GCM with a key derived from the password by PBKDF2-SHA256 and a random salt
/// and nonce per value. Output is Base64 of salt, nonce, tag and cipher text.
/// </summary>
public static class Cryptography
{
    private const int SaltSize = 16;
    private const int NonceSize = 12;
    private const int TagSize = 16;
    private const int KeySize = 16;
    private const int Iterations = 100_000;

    public static string AES128_Encrypt(string plainText, string password)
    {
        ArgumentNullException.ThrowIfNull(plainText);
        byte[] salt = RandomNumberGenerator.GetBytes(SaltSize);
        byte[] nonce = RandomNumberGenerator.GetBytes(NonceSize);
        byte[] plain = Encoding.UTF8.GetBytes(plainText);
        byte[] cipher = new byte[plain.Length];
        byte[] tag = new byte[TagSize];

        using (var aes = new AesGcm(DeriveKey(password, salt), TagSize))
        {
            aes.Encrypt(nonce, plain, cipher, tag);
        }

        return Convert.ToBase64String([.. salt, .. nonce, .. tag, .. cipher]);
    }

    /// <summary>
    /// Throws <see cref="CryptographicException"/> when the password is wrong or the value was
    /// changed, and <see cref="FormatException"/> when it is not Base64.
    /// </summary>
    public static string AES128_Decrypt(string cipherText, string password)
    {
        byte[] data = Convert.FromBase64String(cipherText);
        if (data.Length < SaltSize + NonceSize + TagSize)
        {
            throw new CryptographicException("The encrypted value is too short.");
        }

        ReadOnlySpan<byte> span = data;
        ReadOnlySpan<byte> salt = span[..SaltSize];
        ReadOnlySpan<byte> nonce = span.Slice(SaltSize, NonceSize);
        ReadOnlySpan<byte> tag = span.Slice(SaltSize + NonceSize, TagSize);
        ReadOnlySpan<byte> cipher = span[(SaltSize + NonceSize + TagSize)..];
        byte[] plain = new byte[cipher.Length];

        using (var aes = new AesGcm(DeriveKey(password, salt), TagSize))
        {
            aes.Decrypt(nonce, cipher, tag, plain);
        }

        return Encoding.UTF8.GetString(plain);
    }

    /// <summary>
    /// SHA-256 hash of the bytes (used to tell whether two file contents are the same).
    /// </summary>
    public static byte[] ComputeSha256(byte[] data)
    {
        return SHA256.HashData(data);
    }

    private static byte[] DeriveKey(string password, ReadOnlySpan<byte> salt)
    {
        ArgumentNullException.ThrowIfNull(password);
        return Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(password), salt, Iterations, HashAlgorithmName.SHA256, KeySize);
    }

    /// <summary>
    /// MD5 of the UTF-8 text as upper-case hex (a content fingerprint, not a secret).
    /// </summary>
    public static string CreateMD5(string input)
    {
        ArgumentNullException.ThrowIfNull(input);
        return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
    }
}
