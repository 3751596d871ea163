/*
 * Maps a flat dictionary of string settings to typed settings objects and back. Each
 * ConfigurationModelDto subclass pairs a static FromValues, which looks up its keys, falls back to
 * a default or null when a key is missing, and parses the text into typed properties, with a
 * GetValues override that yields one ConfigurationDto per key. Booleans are written with
 * bool.ToString, which gives "True" or "False", and numbers and enums are written as integer text,
 * so what GetValues writes is the form FromValues expects to read. ItemStyleDto and
 * ThemeConfigurationDto are plain data holders; ItemStyleDto is stored inside the styles setting
 * as JSON.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;
using Pelbefen.Web.DTO.Common;
using System.Collections.Generic;
using System.Linq;

namespace Pelbefen.Web.DTO.Settings.Configuration;

/// <summary>
/// Holds one string setting; a missing key leaves License null, and GetValues then writes that null
/// back under the same key.
/// </summary>
public class LicenseConfigurationDto : ConfigurationModelDto
{
    public string License { get; set; }

    public static LicenseConfigurationDto FromValues(Dictionary<string, string> values)
    {
        return new LicenseConfigurationDto
        {
            License = values.GetValueOrDefault(ConfigurationKey.License)
        };
    }

    /// <summary>
    /// This is an iterator, so properties are read when the caller enumerates the sequence, not
    /// when GetValues is called; changes made before enumeration are the ones saved.
    /// </summary>
    public override IEnumerable<ConfigurationDto> GetValues()
    {
        yield return new()
        {
            Key = ConfigurationKey.License,
            Value = License
        };
    }
}

public class LocalizationConfigurationDto : ConfigurationModelDto
{
    /// <summary>
    /// Starts as an empty list so a new instance never holds null here, though FromValues always
    /// replaces it with the parsed list.
    /// </summary>
    public List<LanguageCode> UserAvalaibleLanguages { get; set; } = new();

    public LanguageCode AppDefaultLanguage { get; set; }

    public static LocalizationConfigurationDto FromValues(Dictionary<string, string> values)
    {
        // The language list is stored as semicolon-separated integers and cast to LanguageCode, so
        // "2;5" becomes a list of (LanguageCode)2 and (LanguageCode)5, and a missing key gives
        // codes 0 and 1. Any piece that is not an integer, including the single empty piece from
        // an empty string, makes int.Parse throw. The default language is stored as one integer
        // and falls back to "1".
        return new LocalizationConfigurationDto
        {
            UserAvalaibleLanguages = values.GetValueOrDefault(ConfigurationKey.LocalizationUserAvalaibleLanguages, "0;1")
                .Split(";")
                .Select(x => (LanguageCode)int.Parse(x))
                .ToList(),
            AppDefaultLanguage = (LanguageCode)int.Parse(values.GetValueOrDefault(ConfigurationKey.LocalizationApplicationDefaultLanguage, "1"))
        };
    }

    public override IEnumerable<ConfigurationDto> GetValues()
    {
        // Writes the list in the same semicolon-separated integer form FromValues splits. A list
        // of codes 2 and 5 gives "2;5", and an empty list gives an empty string.
        yield return new ConfigurationDto()
        {
            Key = ConfigurationKey.LocalizationUserAvalaibleLanguages,
            Value = string.Join(";", UserAvalaibleLanguages.Select(x => ((int)x).ToString()))
        };

        // The enum is written as its underlying integer, not its name, to match the int.Parse and
        // cast in FromValues.
        yield return new ConfigurationDto()
        {
            Key = ConfigurationKey.LocalizationApplicationDefaultLanguage,
            Value = ((int)AppDefaultLanguage).ToString()
        };
    }
}

public class MeshCommanderConfigurationDto : ConfigurationModelDto
{
    public bool EnableIntegration { get; set; }
    public string BaseUrl { get; set; }
    public int Port { get; set; }

    public static MeshCommanderConfigurationDto FromValues(Dictionary<string, string> values)
    {
        // The port falls back to "4433" when the key is missing, and int.Parse throws on any
        // non-numeric stored text. bool.Parse ignores case, so "true" and "True" both read as
        // true, and a missing key reads as false through the "False" default.
        return new MeshCommanderConfigurationDto
        {
            BaseUrl = values.GetValueOrDefault(ConfigurationKey.MeshCommanderBaseUrl),
            Port = int.Parse(values.GetValueOrDefault(ConfigurationKey.MeshCommanderPort, "4433")),
            EnableIntegration = bool.Parse(values.GetValueOrDefault(ConfigurationKey.MeshCommanderEnableIntegration, false.ToString()))
        };
    }

    public override IEnumerable<ConfigurationDto> GetValues()
    {
        // Three keys are written in a fixed order. Port and EnableIntegration go out as text that
        // FromValues can parse again.
        yield return new ConfigurationDto()
        {
            Key = ConfigurationKey.MeshCommanderBaseUrl,
            Value = BaseUrl
        };

        yield return new ConfigurationDto()
        {
            Key = ConfigurationKey.MeshCommanderPort,
            Value = Port.ToString()
        };

        yield return new ConfigurationDto()
        {
            Key = ConfigurationKey.MeshCommanderEnableIntegration,
            Value = EnableIntegration.ToString()
        };
    }
}

/// <summary>
/// Holds one string setting that is read and written unchanged; a missing key gives null.
/// </summary>
public class OrganizationConfigurationDto : ConfigurationModelDto
{
    public string GUSApiUserKey { get; set; }

    public static OrganizationConfigurationDto FromValues(Dictionary<string, string> values)
    {
        return new OrganizationConfigurationDto
        {
            GUSApiUserKey = values.GetValueOrDefault(ConfigurationKey.GUSApiUserKey),
        };
    }

    public override IEnumerable<ConfigurationDto> GetValues()
    {
        yield return new ConfigurationDto()
        {
            Key = ConfigurationKey.GUSApiUserKey,
            Value = GUSApiUserKey
        };
    }
}

/// <summary>
/// Holds one string setting that is read and written unchanged; a missing key gives null.
/// </summary>
public class ProgetMDMConfigurationDto : ConfigurationModelDto
{
    public string BaseAddress { get; set; }

    public static ProgetMDMConfigurationDto FromValues(Dictionary<string, string> values)
    {
        return new ProgetMDMConfigurationDto
        {
            BaseAddress = values.GetValueOrDefault(ConfigurationKey.ProgetMDMBaseAddress)
        };
    }

    public override IEnumerable<ConfigurationDto> GetValues()
    {
        yield return new ConfigurationDto()
        {
            Key = ConfigurationKey.ProgetMDMBaseAddress,
            Value = BaseAddress
        };
    }
}

public class ProtocolsSavingConfigurationDto : ConfigurationModelDto
{
    public string ProtocolPhisicalPath { get; set; }

    public bool SaveProtocolOnDisk { get; set; }

    public static ProtocolsSavingConfigurationDto FromValues(Dictionary<string, string> values)
    {
        // SaveProtocolOnDisk is true only when the stored text equals "True" exactly. The
        // comparison is ordinal and case-sensitive, so "true" or a missing key reads as false.
        // This differs from the bool.Parse reading used in the MeshCommander and remote-connection
        // settings.
        return new ProtocolsSavingConfigurationDto
        {
            ProtocolPhisicalPath = values.GetValueOrDefault(ConfigurationKey.ProtocolPhisicalPath),
            SaveProtocolOnDisk = values.GetValueOrDefault(ConfigurationKey.SaveProtocolOnDisk) == true.ToString()
        };
    }

    public override IEnumerable<ConfigurationDto> GetValues()
    {
        yield return new ConfigurationDto()
        {
            Key = ConfigurationKey.ProtocolPhisicalPath,
            Value = ProtocolPhisicalPath
        };

        // bool.ToString writes "True" or "False", which is exactly the text the comparison in
        // FromValues checks for.
        yield return new ConfigurationDto()
        {
            Key = ConfigurationKey.SaveProtocolOnDisk,
            Value = SaveProtocolOnDisk.ToString()
        };
    }
}

/// <summary>
/// Holds two string settings that are read and written unchanged; each missing key gives null.
/// </summary>
public class RedmineConfigurationDto : ConfigurationModelDto
{
    public string RedmineAdminApiKey { get; set; }
    public string RedmineApiBaseURL { get; set; }

    public static RedmineConfigurationDto FromValues(Dictionary<string, string> values)
    {
        return new RedmineConfigurationDto
        {
            RedmineAdminApiKey = values.GetValueOrDefault(ConfigurationKey.RedmineAdminApiKey),
            RedmineApiBaseURL = values.GetValueOrDefault(ConfigurationKey.RedmineApiBaseURL)
        };
    }

    public override IEnumerable<ConfigurationDto> GetValues()
    {
        yield return new ConfigurationDto()
        {
            Key = ConfigurationKey.RedmineAdminApiKey,
            Value = RedmineAdminApiKey
        };

        yield return new ConfigurationDto()
        {
            Key = ConfigurationKey.RedmineApiBaseURL,
            Value = RedmineApiBaseURL
        };
    }
}

public class RemoteConnectionConfigurationDto : ConfigurationModelDto
{
    public bool EnableVNCConnection { get; set; }

    public int VncViewerPort { get; set; }

    public int VncListeningViewerPort { get; set; }

    public string VncOverrideBaseConsoleAddress { get; set; }

    public bool EnableWebRtcConnection { get; set; }

    public string WebRtcStunUrl { get; set; }

    public string WebRtcTurnUrl { get; set; }

    public string WebRtcTurnUsername { get; set; }

    public string WebRtcTurnCredential { get; set; }

    public static RemoteConnectionConfigurationDto FromValues(Dictionary<string, string> values)
    {
        // Each missing key gets the default given here. The two ports fall back to "5900" and
        // "44399", VNC is off and WebRTC is on by default, the STUN URL has a fixed default, and
        // the override address and TURN fields default to empty strings rather than null. A stored
        // port that is not an integer, or a flag that bool.Parse cannot read, throws.
        return new RemoteConnectionConfigurationDto
        {
            VncViewerPort = int.Parse(values.GetValueOrDefault(ConfigurationKey.RemoteConnectionVncViewerPort, "5900")),
            VncListeningViewerPort = int.Parse(values.GetValueOrDefault(ConfigurationKey.RemoteConnectionVncListeningViewerPort, "44399")),
            VncOverrideBaseConsoleAddress = values.GetValueOrDefault(ConfigurationKey.RemoteConnectionVncOverrideBaseConsoleAddress, ""),
            EnableVNCConnection = bool.Parse(values.GetValueOrDefault(ConfigurationKey.RemoteConnectionVncEnableConnection, false.ToString())),
            EnableWebRtcConnection = bool.Parse(values.GetValueOrDefault(ConfigurationKey.RemoteConnectionWebRtcEnableConnection, true.ToString())),
            WebRtcStunUrl = values.GetValueOrDefault(ConfigurationKey.RemoteConnectionWebRtcStunUrl, "stun:stun.l.google.com:19302"),
            WebRtcTurnUrl = values.GetValueOrDefault(ConfigurationKey.RemoteConnectionWebRtcTurnUrl, ""),
            WebRtcTurnUsername = values.GetValueOrDefault(ConfigurationKey.RemoteConnectionWebRtcTurnUsername, ""),
            WebRtcTurnCredential = values.GetValueOrDefault(ConfigurationKey.RemoteConnectionWebRtcTurnCredential, "")
        };
    }

    /// <summary>
    /// Builds the ICE server list from the stored URLs, with the STUN entry first and the TURN
    /// entry second. A URL that is null, empty or only whitespace adds no entry, so the result has
    /// zero, one or two items. For example, a STUN URL of " stun:a " and an empty TURN URL give one
    /// entry with Urls "stun:a".
    /// </summary>
    public List<WebRtcIceServerDto> GetWebRtcIceServers()
    {
        List<WebRtcIceServerDto> result = new();
        if (!string.IsNullOrWhiteSpace(WebRtcStunUrl))
            result.Add(new WebRtcIceServerDto { Urls = WebRtcStunUrl.Trim() });

        // Only the TURN entry carries a username and credential. The username is trimmed, or stays
        // null if null, while the credential is passed on exactly as stored.
        if (!string.IsNullOrWhiteSpace(WebRtcTurnUrl))
            result.Add(new WebRtcIceServerDto { Urls = WebRtcTurnUrl.Trim(), Username = WebRtcTurnUsername?.Trim(), Credential = WebRtcTurnCredential });

        return result;
    }

    /// <summary>
    /// The WebRTC string settings are coalesced to empty strings below, so null is never written
    /// for them. VncOverrideBaseConsoleAddress is written as it is, so null passes through for that
    /// one.
    /// </summary>
    public override IEnumerable<ConfigurationDto> GetValues()
    {
        yield return new ConfigurationDto()
        {
            Key = ConfigurationKey.RemoteConnectionVncEnableConnection,
            Value = EnableVNCConnection.ToString()
        };

        yield return new ConfigurationDto()
        {
            Key = ConfigurationKey.RemoteConnectionVncViewerPort,
            Value = VncViewerPort.ToString()
        };

        yield return new ConfigurationDto()
        {
            Key = ConfigurationKey.RemoteConnectionVncListeningViewerPort,
            Value = VncListeningViewerPort.ToString()
        };

        // Not coalesced, unlike the WebRTC strings, so a null address is written as null.
        yield return new ConfigurationDto()
        {
            Key = ConfigurationKey.RemoteConnectionVncOverrideBaseConsoleAddress,
            Value = VncOverrideBaseConsoleAddress
        };

        yield return new ConfigurationDto()
        {
            Key = ConfigurationKey.RemoteConnectionWebRtcEnableConnection,
            Value = EnableWebRtcConnection.ToString()
        };

        yield return new ConfigurationDto()
        {
            Key = ConfigurationKey.RemoteConnectionWebRtcStunUrl,
            Value = WebRtcStunUrl ?? ""
        };

        yield return new ConfigurationDto()
        {
            Key = ConfigurationKey.RemoteConnectionWebRtcTurnUrl,
            Value = WebRtcTurnUrl ?? ""
        };

        yield return new ConfigurationDto()
        {
            Key = ConfigurationKey.RemoteConnectionWebRtcTurnUsername,
            Value = WebRtcTurnUsername ?? ""
        };

        yield return new ConfigurationDto()
        {
            Key = ConfigurationKey.RemoteConnectionWebRtcTurnCredential,
            Value = WebRtcTurnCredential ?? ""
        };
    }
}

/// <summary>
/// Keeps the whole style list under one key as a JSON array. Unlike the other settings, that key is
/// the literal "ItemStyles" and not a ConfigurationKey member.
/// </summary>
public class StylesConfigurationDto : ConfigurationModelDto
{
    public List<ItemStyleDto> ItemStyles { get; set; }

    public static StylesConfigurationDto FromValues(Dictionary<string, string> values)
    {
        // A missing key or a null value is treated as "[]", so a missing setting gives an empty
        // list. A stored JSON "null" deserializes to a null list.
        var value = JsonConvert.DeserializeObject<List<ItemStyleDto>>(values.GetValueOrDefault("ItemStyles") ?? "[]");
        return new StylesConfigurationDto
        {
            ItemStyles = value,
        };
    }

    public override IEnumerable<ConfigurationDto> GetValues()
    {
        // The key literal must match the one read in FromValues, or saved styles will not load. A
        // null ItemStyles is serialized as "null", which FromValues reads back as a null list.
        yield return new()
        {
            Key = "ItemStyles",
            Value = JsonConvert.SerializeObject(ItemStyles)
        };
    }
}

public class ItemStyleDto
{
    /// <summary>
    /// Newtonsoft.Json calls this constructor before applying JSON values. A stored item without an
    /// Id therefore gets a new Guid on every load, while a stored Id overwrites the generated one.
    /// </summary>
    public ItemStyleDto()
    {
        Id = System.Guid.NewGuid();
    }

    public System.Guid Id { get; set; }

    public string StyleName { get; set; }
    public string ForegroundColor { get; set; }

    public string BackgroundColor { get; set; }

    public string BorderColor { get; set; }

    public double BorderWidth { get; set; }

    public bool IsBold { get; set; }

    public bool IsItalic { get; set; }

    public bool IsUnderline { get; set; }

    public bool Blink { get; set; }
}

/// <summary>
/// Derives from BaseDto rather than ConfigurationModelDto, so it has no FromValues or GetValues and
/// does not take part in the key/value mapping.
/// </summary>
public class ThemeConfigurationDto : BaseDto
{
    public string ThemeName { get; set; }
    public MainMenuColor MainMenuColor { get; set; }
}

public class UserInterfaceGeneralConfigurationDto : ConfigurationModelDto
{
    public bool IssueCategoryDescriptionIsOn { get; set; }
    public bool IssueImpactUrgencyIsVisible { get; set; }
    public bool IssueDescriptionTooltipIsVisible { get; set; }
    public bool IssueGridRowClickGoToDetails { get; set; }

    public string IssueSaveButtonColor { get; set; }
    public string IssueCancelButtonColor { get; set; }
    public bool PossibilityToSetIssueStatusInComment { get; set; }
    public string IssueCategoryTextColor { get; set; }
    public bool PossibilityToAddCommentToCloseIssue { get; set; }
    public bool PossibilityToAddCommentToCloseIssueAsInternalEntry { get; set; }
    public bool ShowIssueCommentsExpanded { get; set; }
    public bool ShowIssueCommentsFromSubIssues { get; set; }
    public bool ShowIssueCommentsFromSubIssuesForUser { get; set; }
    public bool ShowArticlesInCategories { get; set; }
    public bool PossibilityToSelectIssueCommentType { get; set; }
    public bool AutoCompletePermissionsForReporterInIssueRevokingPermissionsFormEnabled { get; set; }
    public bool ShowOnlyOwnedPermissionsInIssueUpdatingPermissionsFormEnabled { get; set; }
    public bool ShowOnlyNotOwnedPermissionsInIssueGrantingPermissionsFormEnabled { get; set; }
    public bool AllowAssigningOnlyOneAssignee { get; set; }

    public static UserInterfaceGeneralConfigurationDto FromValues(Dictionary<string, string> values)
    {
        // Every flag here is true only when its stored text equals "True" exactly, through an
        // ordinal, case-sensitive comparison. A missing key, "true" or any other text reads as
        // false. This matches the "True"/"False" that GetValues writes through bool.ToString.
        return new UserInterfaceGeneralConfigurationDto
        {
            IssueCategoryDescriptionIsOn = values.GetValueOrDefault(ConfigurationKey.IssueCategoryDescriptionIsOn) == true.ToString(),
            IssueImpactUrgencyIsVisible = values.GetValueOrDefault(ConfigurationKey.IssueImpactUrgencyIsVisible) == true.ToString(),
            IssueDescriptionTooltipIsVisible = values.GetValueOrDefault(ConfigurationKey.IssueDescriptionTooltipIsVisible) == true.ToString(),
            IssueGridRowClickGoToDetails = values.GetValueOrDefault(ConfigurationKey.IssueGridRowClickGoToDetails) == true.ToString(),
            PossibilityToSetIssueStatusInComment = values.GetValueOrDefault(ConfigurationKey.PossibilityToSetIssueStatusInComment) == true.ToString(),
            PossibilityToAddCommentToCloseIssue = values.GetValueOrDefault(ConfigurationKey.PossibilityToAddCommentToCloseIssue) == true.ToString(),
            PossibilityToAddCommentToCloseIssueAsInternalEntry = values.GetValueOrDefault(ConfigurationKey.PossibilityToAddCommentToCloseIssueAsInternalEntry) == true.ToString(),
            ShowIssueCommentsExpanded = values.GetValueOrDefault(ConfigurationKey.ShowIssueCommentsExpanded) == true.ToString(),
            ShowArticlesInCategories = values.GetValueOrDefault(ConfigurationKey.ShowArticlesInCategories) == true.ToString(),
            ShowIssueCommentsFromSubIssues = values.GetValueOrDefault(ConfigurationKey.ShowIssueCommentsFromSubIssues) == true.ToString(),
            ShowIssueCommentsFromSubIssuesForUser = values.GetValueOrDefault(ConfigurationKey.ShowIssueCommentsFromSubIssuesForUser) == true.ToString(),

            PossibilityToSelectIssueCommentType = values.GetValueOrDefault(ConfigurationKey.PossibilityToSelectIssueCommentType) == true.ToString(),

            AutoCompletePermissionsForReporterInIssueRevokingPermissionsFormEnabled = values.GetValueOrDefault(ConfigurationKey.AutoCompletePermissionsForReporterInIssueRevokingPermissionsFormEnabled) == true.ToString(),
            ShowOnlyOwnedPermissionsInIssueUpdatingPermissionsFormEnabled = values.GetValueOrDefault(ConfigurationKey.ShowOnlyOwnedPermissionsInIssueUpdatingPermissionsFormEnabled) ==
                                                                            true.ToString(),
            ShowOnlyNotOwnedPermissionsInIssueGrantingPermissionsFormEnabled = values.GetValueOrDefault(ConfigurationKey.ShowOnlyNotOwnedPermissionsInIssueGrantingPermissionsFormEnabled) ==
                                                                               true.ToString(),
            AllowAssigningOnlyOneAssignee = values.GetValueOrDefault(ConfigurationKey.AllowAssigningOnlyOneAssignee) == true.ToString()
        };
    }


    /// <summary>
    /// Yields one entry per flag, followed by the three colour strings, in this fixed order. All
    /// values are read at enumeration time.
    /// </summary>
    public override IEnumerable<ConfigurationDto> GetValues()
    {
        yield return new()
        {
            Key = ConfigurationKey.IssueCategoryDescriptionIsOn,
            Value = IssueCategoryDescriptionIsOn.ToString()
        };

        yield return new()
        {
            Key = ConfigurationKey.IssueImpactUrgencyIsVisible,
            Value = IssueImpactUrgencyIsVisible.ToString()
        };

        yield return new()
        {
            Key = ConfigurationKey.IssueDescriptionTooltipIsVisible,
            Value = IssueDescriptionTooltipIsVisible.ToString()
        };

        yield return new()
        {
            Key = ConfigurationKey.IssueGridRowClickGoToDetails,
            Value = IssueGridRowClickGoToDetails.ToString()
        };

        yield return new()
        {
            Key = ConfigurationKey.PossibilityToSetIssueStatusInComment,
            Value = PossibilityToSetIssueStatusInComment.ToString()
        };

        yield return new()
        {
            Key = ConfigurationKey.PossibilityToAddCommentToCloseIssue,
            Value = PossibilityToAddCommentToCloseIssue.ToString()
        };

        yield return new()
        {
            Key = ConfigurationKey.PossibilityToAddCommentToCloseIssueAsInternalEntry,
            Value = PossibilityToAddCommentToCloseIssueAsInternalEntry.ToString()
        };

        yield return new()
        {
            Key = ConfigurationKey.ShowIssueCommentsExpanded,
            Value = ShowIssueCommentsExpanded.ToString()
        };

        yield return new()
        {
            Key = ConfigurationKey.ShowIssueCommentsFromSubIssues,
            Value = ShowIssueCommentsFromSubIssues.ToString()
        };

        yield return new()
        {
            Key = ConfigurationKey.ShowIssueCommentsFromSubIssuesForUser,
            Value = ShowIssueCommentsFromSubIssuesForUser.ToString()
        };

        yield return new()
        {
            Key = ConfigurationKey.ShowArticlesInCategories,
            Value = ShowArticlesInCategories.ToString()
        };

        yield return new()
        {
            Key = ConfigurationKey.PossibilityToSelectIssueCommentType,
            Value = PossibilityToSelectIssueCommentType.ToString()
        };

        yield return new()
        {
            Key = ConfigurationKey.AutoCompletePermissionsForReporterInIssueRevokingPermissionsFormEnabled,
            Value = AutoCompletePermissionsForReporterInIssueRevokingPermissionsFormEnabled.ToString()
        };

        yield return new()
        {
            Key = ConfigurationKey.ShowOnlyOwnedPermissionsInIssueUpdatingPermissionsFormEnabled,
            Value = ShowOnlyOwnedPermissionsInIssueUpdatingPermissionsFormEnabled.ToString()
        };

        yield return new()
        {
            Key = ConfigurationKey.ShowOnlyNotOwnedPermissionsInIssueGrantingPermissionsFormEnabled,
            Value = ShowOnlyNotOwnedPermissionsInIssueGrantingPermissionsFormEnabled.ToString()
        };

        yield return new()
        {
            Key = ConfigurationKey.AllowAssigningOnlyOneAssignee,
            Value = AllowAssigningOnlyOneAssignee.ToString()
        };

        // The colour settings are written as raw strings, so a null colour is stored as null and
        // not as an empty string.
        yield return new() { Key = ConfigurationKey.IssueSaveButtonColor, Value = IssueSaveButtonColor };
        yield return new() { Key = ConfigurationKey.IssueCancelButtonColor, Value = IssueCancelButtonColor };
        yield return new() { Key = ConfigurationKey.IssueCategoryTextColor, Value = IssueCategoryTextColor };
    }
}
