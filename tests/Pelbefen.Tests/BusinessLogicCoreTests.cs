using System.Security.Cryptography;
using Pelbefen.Utilities;
using Xunit;

namespace Pelbefen.Tests;

public class BusinessLogicCoreTests
{
    // The probe text that AgentRegistrationCryptographyKeysDataSeeder signs to check a key pair.
    private const string Probe = "Pelbefen agent registration key validation";

    [Fact]
    public void AgentRegistrationKeyPair_SignsAndVerifiesAChallenge_AndATamperedChallengeFails()
    {
        var (publicKey, privateKey) = BravinexCryptoService.GenerateSigningKeyPair();

        string signature = BravinexCryptoService.SignRegistrationChallenge(Probe, privateKey);

        Assert.True(BravinexCryptoService.VerifyRegistrationChallenge(Probe, signature, publicKey));
        Assert.False(BravinexCryptoService.VerifyRegistrationChallenge(Probe + "!", signature, publicKey));

        var (otherPublicKey, _) = BravinexCryptoService.GenerateSigningKeyPair();
        Assert.False(BravinexCryptoService.VerifyRegistrationChallenge(Probe, signature, otherPublicKey));
        Assert.Equal(64, BravinexCryptoService.GetSigningPublicKeyFingerprint(publicKey).Length);
    }

    [Fact]
    public void Licence_IsAlwaysRefused()
    {
        var crypto = new BravinexCryptoService(null, null);

        Assert.Throws<CryptographicException>(() => crypto.DecryptLines("any licence text"));
        Assert.Throws<CryptographicException>(() => new BravinexCryptoService().DecryptLines(string.Empty));
    }

    [Fact]
    public void SettingsEncryption_RoundTrips_AndAWrongKeyFails()
    {
        string encrypted = Cryptography.AES128_Encrypt("db-password", "settings-key");

        Assert.NotEqual("db-password", encrypted);
        Assert.Equal("db-password", Cryptography.AES128_Decrypt(encrypted, "settings-key"));
        Assert.ThrowsAny<CryptographicException>(() => Cryptography.AES128_Decrypt(encrypted, "other-key"));
    }
}
