using System.Security.Cryptography;
using System.Text;

namespace Pelbefen.Utilities;

/// <summary>
/// AES-256-CBC encryption of short strings under a password; the key is the SHA-256 hash of the
/// password, and the random IV is written in front of the cipher text. Output is Base64.
/// </summary>
public class AesOperation
{
    private readonly byte[] key;

    public AesOperation(string password)
    {
        key = SHA256.HashData(Encoding.UTF8.GetBytes(password));
    }

    public string EncryptString(string text)
    {
        using var aes = Aes.Create();
        aes.Key = key;
        aes.GenerateIV();
        var cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV);
        return Convert.ToBase64String(aes.IV.Concat(cipher).ToArray());
    }

    public string DecryptString(string cipherText)
    {
        var data = Convert.FromBase64String(cipherText);
        using var aes = Aes.Create();
        aes.Key = key;
        var iv = data.AsSpan(0, aes.BlockSize / 8).ToArray();
        var plain = aes.DecryptCbc(data.AsSpan(iv.Length), iv);
        return Encoding.UTF8.GetString(plain);
    }
}
