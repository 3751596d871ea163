/*
 * Maps the general site settings between a string dictionary and typed properties. These cover
 * logos, login background, menu, theme, base and API URLs, favicon, page title and alternate image
 * entries. FromValues parses each entry, and GetValues yields one ConfigurationDto per property in
 * a fixed order under matching keys, so the two round-trip. Flags here are stored as "1" or "0",
 * while the other configuration classes in this folder use "True"/"False" text.
 */
using Pelbefen.Shared;

namespace Pelbefen.Web.DTO.Settings.Configuration;

public class GeneralConfigurationDto : ConfigurationModelDto
{
    /// <summary>
    /// Strings default to null when their key is absent. A flag is true only for the exact text
    /// "1", so "True" or a missing key gives false. MenuColor falls back to "0" when missing.
    /// Enum.Parse accepts a member name or a number, so "2" gives (MainMenuColor)2. Other text, or
    /// a key present with a null value, makes it throw.
    /// </summary>
    public static GeneralConfigurationDto FromValues(Dictionary<string, string> values) => new()
    {
        Logo = values.GetValueOrDefault(ConfigurationKey.Logo),
        MenuLogo = values.GetValueOrDefault(ConfigurationKey.MenuLogo),
        MenuLogoAlt = values.GetValueOrDefault(ConfigurationKey.MenuLogoAlt),
        LoginBackground = values.GetValueOrDefault(ConfigurationKey.LoginBackground),
        LoginBackgroundFullScreen = values.GetValueOrDefault(ConfigurationKey.LoginBackgroundFullScreen) == "1",
        MainMenuTitle = values.GetValueOrDefault(ConfigurationKey.MainMenuTitle),
        HideNotifficationsForClient = values.GetValueOrDefault(ConfigurationKey.HideNotifficationsForClient) == "1",
        HideNavigationSearch = values.GetValueOrDefault(ConfigurationKey.HideNavigationSearch) == "1",
        CreateAnonymousIssuesFromLoginPage = values.GetValueOrDefault(ConfigurationKey.CreateAnonymousIssuesFromLoginPage) == "1",
        Theme = values.GetValueOrDefault(ConfigurationKey.Theme),
        MenuColor = Enum.Parse<MainMenuColor>(values.GetValueOrDefault(ConfigurationKey.MenuColor, "0")),

        BaseURL = values.GetValueOrDefault(ConfigurationKey.BaseURL),
        WebApiBaseURL = values.GetValueOrDefault(ConfigurationKey.WebApiBaseURL),
        HelixApiURL = values.GetValueOrDefault(ConfigurationKey.HelixApiURL),
        HelixApiTLSEnabled = values.GetValueOrDefault(ConfigurationKey.HelixApiTLSEnabled) == "1",

        Favicon = values.GetValueOrDefault(ConfigurationKey.Favicon),
        PageTitle = values.GetValueOrDefault(ConfigurationKey.PageTitle),

        Logo_alt = values.GetValueOrDefault(ConfigurationKey.Logo_alt),
        LoginBackgroundFile_alt = values.GetValueOrDefault(ConfigurationKey.LoginBackground_alt),
        MenuLogoFile_alt = values.GetValueOrDefault(ConfigurationKey.MenuLogo_alt),
        MenuLogoAltFile_alt = values.GetValueOrDefault(ConfigurationKey.MenuLogoAlt_alt),
    };

    public string Logo
    {
        get; set;
    }
    public string MenuLogo
    {
        get; set;
    }
    public string MenuLogoAlt
    {
        get; set;
    }
    public string LoginBackground
    {
        get; set;
    }
    public bool LoginBackgroundFullScreen
    {
        get; set;
    }
    public bool HideNotifficationsForClient
    {
        get; set;
    }
    public bool HideNavigationSearch
    {
        get; set;
    }
    public bool CreateAnonymousIssuesFromLoginPage
    {
        get; set;
    }
    public string MainMenuTitle
    {
        get; set;
    }
    public string Theme
    {
        get; set;
    }
    /// <summary>
    /// Kept as the enum in memory and persisted as its integer value, not its name.
    /// </summary>
    public MainMenuColor MenuColor
    {
        get; set;
    }
    public string BaseURL
    {
        get; set;
    }
    public string WebApiBaseURL
    {
        get; set;
    }
    public string HelixApiURL
    {
        get; set;
    }
    public bool HelixApiTLSEnabled
    {
        get; set;
    }
    public string Favicon
    {
        get; set;
    }
    public string PageTitle
    {
        get; set;
    }
    /// <summary>
    /// The four _alt properties pair with keys of similar but not identical names:
    /// LoginBackgroundFile_alt uses LoginBackground_alt, MenuLogoFile_alt uses MenuLogo_alt, and
    /// MenuLogoAltFile_alt uses MenuLogoAlt_alt. Renaming a property therefore does not change its
    /// stored key.
    /// </summary>
    public string Logo_alt
    {
        get; set;
    }
    public string LoginBackgroundFile_alt
    {
        get; set;
    }
    public string MenuLogoFile_alt
    {
        get; set;
    }
    public string MenuLogoAltFile_alt
    {
        get; set;
    }

    /// <summary>
    /// Lazy iterator: every property is read at enumeration time, and each enumeration creates new
    /// ConfigurationDto objects. It produces one pair for each of the 21 properties, so adding a
    /// property means adding both a FromValues entry and a yield here.
    /// </summary>
    public override IEnumerable<ConfigurationDto> GetValues()
    {
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.Logo,
            Value = Logo
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.MenuLogo,
            Value = MenuLogo
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.MenuLogoAlt,
            Value = MenuLogoAlt
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.LoginBackground,
            Value = LoginBackground
        };
        // Booleans are written as "1" or "0" to match the == "1" test in FromValues; writing
        // "True" would read back as false.
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.LoginBackgroundFullScreen,
            Value = LoginBackgroundFullScreen ? "1" : "0"
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.MainMenuTitle,
            Value = MainMenuTitle
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.HideNotifficationsForClient,
            Value = HideNotifficationsForClient ? "1" : "0"
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.HideNavigationSearch,
            Value = HideNavigationSearch ? "1" : "0"
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.CreateAnonymousIssuesFromLoginPage,
            Value = CreateAnonymousIssuesFromLoginPage ? "1" : "0"
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.Theme,
            Value = Theme
        };
        // The cast writes the number: a MenuColor of 2 becomes "2", which Enum.Parse turns back
        // into the same value.
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.MenuColor,
            Value = ((int)MenuColor).ToString()
        };
        // The URL values are passed through as stored, with no format check.
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.BaseURL,
            Value = BaseURL
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.WebApiBaseURL,
            Value = WebApiBaseURL
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.HelixApiURL,
            Value = HelixApiURL
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.HelixApiTLSEnabled,
            Value = HelixApiTLSEnabled ? "1" : "0"
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.Favicon,
            Value = Favicon
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.PageTitle,
            Value = PageTitle
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.Logo_alt,
            Value = Logo_alt
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.LoginBackground_alt,
            Value = LoginBackgroundFile_alt
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.MenuLogo_alt,
            Value = MenuLogoFile_alt
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.MenuLogoAlt_alt,
            Value = MenuLogoAltFile_alt
        };
    }
}
