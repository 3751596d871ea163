/*
 * Holds two security settings, a password-encryption flag for configuration files and a list of
 * allowed HTML tags, read from and written back to string entries.
 */
using Pelbefen.Shared;

namespace Pelbefen.Web.DTO.Settings.Configuration;

public class SecurityConfigurationDto : ConfigurationModelDto
{
    /// <summary>
    /// Both keys have fallbacks: a missing flag reads as "False" and so gives false, and missing
    /// tags give an empty string rather than null.
    /// </summary>
    public static SecurityConfigurationDto FromValues(Dictionary<string, string> values) => new()
    {
        EncryptConfigurationFilePasswords = values.GetValueOrDefault(ConfigurationKey.SecurityConfigurationFileEncryptPasswords, "False") == "True",
        AllowedHTMLTags = values.GetValueOrDefault(ConfigurationKey.AllowedHTMLTags, ""),
    };

    public bool EncryptConfigurationFilePasswords
    {
        get; set;
    }

    public string AllowedHTMLTags
    {
        get; set;
    }

    public override IEnumerable<ConfigurationDto> GetValues()
    {
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.SecurityConfigurationFileEncryptPasswords,
            Value = EncryptConfigurationFilePasswords.ToString()
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.AllowedHTMLTags,
            Value = AllowedHTMLTags
        };
    }
}
