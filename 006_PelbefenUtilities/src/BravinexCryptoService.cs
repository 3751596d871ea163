using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace Pelbefen.Utilities;

/// <summary>
/// Signing for agent registration (ECDSA P-256 over SHA-256), key fingerprints and random tokens.
/// Product licences cannot be read here: no vendor key exists in this installation, so
/// <see cref="DecryptLines"/> always refuses.
/// </summary>
public class BravinexCryptoService
{
    private readonly IConfiguration configuration;
    private readonly ILogger logger;

    public BravinexCryptoService()
    {
    }

    public BravinexCryptoService(IConfiguration configuration, ILogger logger)
    {
        this.configuration = configuration;
        this.logger = logger;
    }

    /// <summary>
    /// Licence content is encrypted by the vendor, and its key is not part of this installation,
    /// so every licence is refused with a <see cref="CryptographicException"/>.
    /// </summary>
    public string DecryptLines(string encryptedLines)
    {
        logger?.LogWarning("A licence was refused: no vendor licence key is installed.");
        throw new CryptographicException("The licence cannot be decrypted: no vendor licence key is installed.");
    }

    /// <summary>
    /// A new ECDSA P-256 key pair: the public key as Base64 SubjectPublicKeyInfo, the private key
    /// as Base64 PKCS#8.
    /// </summary>
    public static (string PublicKey, string PrivateKey) GenerateSigningKeyPair()
    {
        using ECDsa key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
        return (Convert.ToBase64String(key.ExportSubjectPublicKeyInfo()), Convert.ToBase64String(key.ExportPkcs8PrivateKey()));
    }

    /// <summary>
    /// Signs the UTF-8 bytes of the challenge with the private key (PKCS#8, Base64); the signature
    /// is Base64 in the IEEE P1363 form (r || s).
    /// </summary>
    public static string SignRegistrationChallenge(string challenge, string privateKey)
    {
        ArgumentNullException.ThrowIfNull(challenge);
        using ECDsa key = ECDsa.Create();
        key.ImportPkcs8PrivateKey(Convert.FromBase64String(privateKey), out _);
        byte[] signature = key.SignData(Encoding.UTF8.GetBytes(challenge), HashAlgorithmName.SHA256, DSASignatureFormat.IeeeP1363FixedFieldConcatenation);
        return Convert.ToBase64String(signature);
    }

    /// <summary>
    /// True only when the signature was made over this exact challenge by the private half of
    /// the public key; malformed keys or signatures give false.
    /// </summary>
    public static bool VerifyRegistrationChallenge(string challenge, string signature, string publicKey)
    {
        if (challenge == null || string.IsNullOrWhiteSpace(signature) || string.IsNullOrWhiteSpace(publicKey))
        {
            return false;
        }

        try
        {
            using ECDsa key = ECDsa.Create();
            key.ImportSubjectPublicKeyInfo(Convert.FromBase64String(publicKey), out _);
            return key.VerifyData(Encoding.UTF8.GetBytes(challenge), Convert.FromBase64String(signature), HashAlgorithmName.SHA256, DSASignatureFormat.IeeeP1363FixedFieldConcatenation);
        }
        catch (FormatException)
        {
            return false;
        }
        catch (CryptographicException)
        {
            return false;
        }
    }

    /// <summary>
    /// SHA-256 of the public key (Base64 SubjectPublicKeyInfo), as upper-case hex. The key is
    /// parsed first, so a malformed key throws.
    /// </summary>
    public static string GetSigningPublicKeyFingerprint(string publicKey)
    {
        byte[] spki = Convert.FromBase64String(publicKey);
        using ECDsa key = ECDsa.Create();
        key.ImportSubjectPublicKeyInfo(spki, out _);
        return Convert.ToHexString(SHA256.HashData(key.ExportSubjectPublicKeyInfo()));
    }

    /// <summary>
    /// SHA-256 of the certificate's SubjectPublicKeyInfo, as upper-case hex (the SPKI pin of a
    /// TLS certificate).
    /// </summary>
    public static string GetCertificatePublicKeyFingerprint(X509Certificate2 certificate)
    {
        ArgumentNullException.ThrowIfNull(certificate);
        return Convert.ToHexString(SHA256.HashData(certificate.PublicKey.ExportSubjectPublicKeyInfo()));
    }

    /// <summary>
    /// A random token of the given number of bytes from the system random generator, as
    /// URL-safe Base64 without padding.
    /// </summary>
    public static string CreateRandomToken(int byteCount)
    {
        byte[] bytes = RandomNumberGenerator.GetBytes(byteCount);
        return Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');
    }
}
