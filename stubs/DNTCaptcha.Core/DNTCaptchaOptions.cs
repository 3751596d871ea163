// Stands in for DNTCaptcha.Core.DNTCaptchaOptions and DNTCaptchaComponent: the captcha settings
// (encryption key, font, noise, cookie storage) and the names of its form fields.
using Microsoft.AspNetCore.Http;

namespace DNTCaptcha.Core;

public class DNTCaptchaOptions
{
    public string EncryptionKey { get; private set; }

    public string CustomFontPath { get; private set; }

    public float NoiseSaltPercent { get; private set; }

    public float NoiseSeedPercent { get; private set; }

    public int NoiseRadius { get; private set; } = 1;

    public float NoiseMinLightness { get; private set; }

    public SameSiteMode CookieSameSiteMode { get; private set; } = SameSiteMode.Strict;

    public bool ShowExceptions { get; set; }

    public TimeSpan Lifetime { get; set; } = TimeSpan.FromMinutes(7);

    public DNTCaptchaComponent CaptchaComponent { get; set; } = new();

    public DNTCaptchaOptions WithEncryptionKey(string key)
    {
        EncryptionKey = key;
        return this;
    }

    public DNTCaptchaOptions UseCustomFont(string fullPathToFontFile)
    {
        CustomFontPath = fullPathToFontFile;
        return this;
    }

    public DNTCaptchaOptions WithNoise(float baseFrequencyX, float baseFrequencyY, int numOctaves, float seed)
    {
        NoiseSaltPercent = baseFrequencyX;
        NoiseSeedPercent = baseFrequencyY;
        NoiseRadius = numOctaves;
        NoiseMinLightness = seed;
        return this;
    }

    public DNTCaptchaOptions UseCookieStorageProvider(SameSiteMode sameSiteMode = SameSiteMode.Strict)
    {
        CookieSameSiteMode = sameSiteMode;
        return this;
    }
}

public class DNTCaptchaComponent
{
    public string CaptchaHiddenInputName { get; set; } = "DNTCaptchaText";

    public string CaptchaHiddenTokenName { get; set; } = "DNTCaptchaToken";

    public string CaptchaInputName { get; set; } = "DNTCaptchaInputText";
}
