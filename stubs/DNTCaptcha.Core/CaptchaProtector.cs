// Part of the DNTCaptcha.Core stand-in: makes a challenge (random numeric code, token, expiry),
// protects it for the hidden field and reads it back (DNTCaptcha.Core has its own such service).
using System.Globalization;
using System.Security.Cryptography;
using Microsoft.AspNetCore.DataProtection;
using Microsoft.Extensions.Options;

namespace DNTCaptcha.Core;

public sealed class CaptchaProtector
{
    private readonly IDataProtector protector;
    private readonly DNTCaptchaOptions options;

    public CaptchaProtector(IDataProtectionProvider provider, IOptions<DNTCaptchaOptions> options)
    {
        this.options = options.Value;
        protector = provider.CreateProtector("DNTCaptcha.Core", this.options.EncryptionKey ?? "");
    }

    public (string Code, string Token, string Protected) Create()
    {
        string code = RandomNumberGenerator.GetInt32(1000, 100000).ToString(CultureInfo.InvariantCulture);
        string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
        long expires = DateTimeOffset.UtcNow.Add(options.Lifetime).ToUnixTimeSeconds();
        string payload = string.Join('|', code, token, expires.ToString(CultureInfo.InvariantCulture));
        return (code, token, protector.Protect(payload));
    }

    public bool TryRead(string protectedText, out string code, out string token)
    {
        code = null;
        token = null;
        if (string.IsNullOrEmpty(protectedText))
            return false;
        try
        {
            string[] parts = protector.Unprotect(protectedText).Split('|');
            if (parts.Length != 3 || !long.TryParse(parts[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out long expires))
                return false;
            if (DateTimeOffset.UtcNow.ToUnixTimeSeconds() > expires)
                return false;
            code = parts[0];
            token = parts[1];
            return true;
        }
        catch (CryptographicException)
        {
            return false;
        }
    }
}
