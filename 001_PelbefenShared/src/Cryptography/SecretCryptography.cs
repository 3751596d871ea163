/*
 * Encrypts stored secrets with AES-256-GCM under one process-wide key set by Initialize. Encrypt
 * writes the prefix plus Base64 of the nonce, tag and ciphertext. Decrypt sends prefixed text to
 * DecryptCurrent and tries unprefixed text as a bare current payload before the legacy decryptor,
 * and Reprotect builds on both. ComputeMac derives a per-purpose HMAC key from the same key.
 */
using System.Security.Cryptography;
using System.Text;
using System.Security.Cryptography;
using Pelbefen.Web.Console.Helpers;

namespace Pelbefen.Shared.Cryptography;

/// <summary>
/// AEAD protection for persisted secrets. Legacy TripleDES values are still readable
/// during migration, but new writes use AES-256-GCM with a random nonce and authenticated metadata.
/// </summary>
public static class SecretCryptography {
    /// <summary>
    /// Its UTF-8 bytes also serve as the GCM associated data, which binds each payload to this
    /// version tag.
    /// </summary>
    public const string Prefix = "pelbefen:v1:";
    private const int NonceSize = 12;
    private const int TagSize = 16;
    /// <summary>
    /// Payload layout is a 12-byte nonce, a 16-byte tag, then the ciphertext, so payloads under 28
    /// bytes are rejected.
    /// </summary>
    private const int HeaderSize = NonceSize + TagSize;
    private static readonly object initializationLock = new();
    private static readonly byte[] associatedData = Encoding.UTF8.GetBytes(Prefix);
    private static byte[]? key;

    public static bool IsInitialized => Volatile.Read(ref key) is not null;

    public static void Initialize(string encodedKey) {
        byte[] candidate = Convert.FromBase64String(encodedKey);
        // Key bytes of the wrong length are zeroed before throwing.
        if (candidate.Length != 32) {
            CryptographicOperations.ZeroMemory(candidate);
            throw new CryptographicException("The encryption key must contain 32 bytes.");
        }

        // The first call keeps the decoded array. Later calls must pass the same key, compared in
        // fixed time, or they throw.
        lock (initializationLock) {
            if (key is null) {
                Volatile.Write(ref key, candidate);
                return;
            }

            bool same = CryptographicOperations.FixedTimeEquals(key, candidate);
            CryptographicOperations.ZeroMemory(candidate);
            if (!same) {
                throw new CryptographicException("The server encryption key cannot change while the process is running.");
            }
        }
    }

    public static string Encrypt(string plaintext) {
        ArgumentNullException.ThrowIfNull(plaintext);

        byte[] plaintextBytes = Encoding.UTF8.GetBytes(plaintext);
        // Example: 5 plaintext bytes give a 33-byte buffer, which is 44 Base64 characters, or 56
        // with the prefix.
        byte[] ciphertext = new byte[HeaderSize + plaintextBytes.Length];
        Span<byte> nonce = ciphertext.AsSpan(0, NonceSize);
        Span<byte> tag = ciphertext.AsSpan(NonceSize, TagSize);

        RandomNumberGenerator.Fill(nonce);
        using var aes = new AesGcm(CurrentKey, TagSize);
        aes.Encrypt(nonce, plaintextBytes, ciphertext.AsSpan(HeaderSize), tag, associatedData);
        return Prefix + Convert.ToBase64String(ciphertext);
    }

    public static string Decrypt(string ciphertext) {
        return Decrypt(ciphertext, TripleDESCryptography.Decrypt);
    }

    /// <summary>
    /// Migrates legacy secrets to the current protected format; already protected values are returned unchanged.
    /// </summary>
    public static string Reprotect(string ciphertext) {
        string plaintext = Decrypt(ciphertext);
        // Decrypting first makes invalid input throw even when the value is already current. Only
        // unprefixed values are re-encrypted.
        return ciphertext.StartsWith(Prefix, StringComparison.Ordinal) ? ciphertext : Encrypt(plaintext);
    }

    public static string Decrypt(string ciphertext, Func<string, string> decryptLegacy) {
        ArgumentNullException.ThrowIfNull(ciphertext);
        ArgumentNullException.ThrowIfNull(decryptLegacy);

        // With a key set, unprefixed text is first tried as a current payload. Tag or Base64
        // failures raise CryptographicException, which sends the value on to the legacy decryptor.
        if (!ciphertext.StartsWith("pelbefen:", StringComparison.Ordinal)) {
            if (IsInitialized) {
                try {
                    return DecryptCurrent(ciphertext);
                } catch (CryptographicException) {
                    // Fall back to the legacy format.
                }
            }

            return decryptLegacy(ciphertext);
        }

        // Any other "pelbefen:" version is rejected rather than guessed at.
        if (!ciphertext.StartsWith(Prefix, StringComparison.Ordinal)) {
            throw new CryptographicException("Unsupported encrypted secret format.");
        }

        // Prefixed values never fall back, so any payload or tag failure throws.
        return DecryptCurrent(ciphertext[Prefix.Length..]);
    }

    public static byte[] ComputeMac(string purpose, ReadOnlySpan<byte> data) {
        ArgumentException.ThrowIfNullOrWhiteSpace(purpose);
        // Using the purpose as HKDF info gives each purpose its own 32-byte key, so MACs for
        // different purposes are independent even on the same data.
        byte[] purposeKey = HKDF.DeriveKey(HashAlgorithmName.SHA256, CurrentKey, outputLength: 32, info: Encoding.UTF8.GetBytes(purpose));
        try {
            return HMACSHA256.HashData(purposeKey, data);
        } finally {
            CryptographicOperations.ZeroMemory(purposeKey);
        }
    }

    private static string DecryptCurrent(string encodedPayload) {
        byte[] payload;
        try {
            payload = Convert.FromBase64String(encodedPayload);
        } catch (FormatException) {
            throw new CryptographicException("Invalid encrypted secret format.");
        }

        if (payload.Length < HeaderSize) {
            throw new CryptographicException("Invalid encrypted secret format.");
        }

        byte[] plaintext = new byte[payload.Length - HeaderSize];
        ReadOnlySpan<byte> nonce = payload.AsSpan(0, NonceSize);
        ReadOnlySpan<byte> tag = payload.AsSpan(NonceSize, TagSize);

        using var aes = new AesGcm(CurrentKey, TagSize);
        aes.Decrypt(nonce, payload.AsSpan(HeaderSize), tag, plaintext, associatedData);
        return Encoding.UTF8.GetString(plaintext);
    }

    /// <summary>
    /// Throws InvalidOperationException, not CryptographicException, when Initialize has not run.
    /// </summary>
    private static byte[] CurrentKey =>
        Volatile.Read(ref key) ?? throw new InvalidOperationException("Server secret protection has not been initialized.");
}
