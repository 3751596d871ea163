/*
 * Four unit tests of core helpers, each building its own inputs and sharing no state with the
 * others. A registration key pair signs and verifies a probe text. A licence update is refused. An
 * announcement widget is read with no saved settings. The settings cipher round-trips a value.
 */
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
        // Adding one character to the signed text must make verification fail, so the signature
        // has to cover the exact text.
        Assert.False(BravinexCryptoService.VerifyRegistrationChallenge(Probe + "!", signature, publicKey));

        // A second, freshly generated pair gives a public key that does not match the signature;
        // its private half is discarded.
        var (otherPublicKey, _) = BravinexCryptoService.GenerateSigningKeyPair();
        Assert.False(BravinexCryptoService.VerifyRegistrationChallenge(Probe, signature, otherPublicKey));
        Assert.Equal(64, BravinexCryptoService.GetSigningPublicKeyFingerprint(publicKey).Length);
    }

    [Fact]
    public async Task LicenceUpdate_IsRefused_AndNothingIsStored()
    {
        // No licence can be decrypted here, so the handler answers before it opens a context.
        var handler = new BusinessLogic.Core.DralaDex.CommandHandlers.UpdateDralaDexLicenseCommandHandler(null, null, null);

        var result = await handler.Handle(new Web.DTO.Core.DralaDex.Commands.UpdateDralaDexLicenseCommand { DralaDexId = Guid.NewGuid(), License = "any licence text" }, CancellationToken.None);

        Assert.Equal(ResultStatus.Forbidden, result.CommandStatus);
    }

    [Fact]
    public void Widget_SavedWithoutSettings_GivesItsDataWithDefaultSettings()
    {
        // GetData is given null as the saved settings, and the only requirement is that the
        // announcement data type comes back.
        var data = new BusinessLogic.Services.Core.WidgetDefinitions.AnnouncementWidgetHandler().GetData(null);

        Assert.IsType<Shared.Dashboards.Widgets.WidgetAnnouncementData>(data);
    }

    [Fact]
    public void SettingsEncryption_RoundTrips_AndAWrongKeyFails()
    {
        string encrypted = Cryptography.AES128_Encrypt("db-password", "settings-key");

        Assert.NotEqual("db-password", encrypted);
        Assert.Equal("db-password", Cryptography.AES128_Decrypt(encrypted, "settings-key"));
        // ThrowsAny passes for CryptographicException or any type derived from it, so the exact
        // exception thrown for the wrong key does not matter.
        Assert.ThrowsAny<CryptographicException>(() => Cryptography.AES128_Decrypt(encrypted, "other-key"));
    }
}
