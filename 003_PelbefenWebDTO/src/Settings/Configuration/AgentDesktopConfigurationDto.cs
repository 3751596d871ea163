/*
 * Converts between a flat dictionary of agent desktop settings and typed properties. FromValues
 * parses each stored string into a bool, int?, TimeSpan? or string, and GetValues turns the
 * properties back into key/value ConfigurationDto entries through ToValue. Most keys are the
 * property names via nameof, so renaming a property changes its stored key; the chat flag and the
 * four authentication server settings use fixed keys that differ from their property names. A flag
 * counts as set only when its stored string is exactly lowercase "true". Numbers and times that
 * fail to parse become null, except the authentication server port, which becomes 0.
 */
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.Settings.Configuration;

/// <summary>
/// Loading goes through the static FromValues and saving through the overridden GetValues. Both
/// must name the same keys, or a saved setting will not be read back.
/// </summary>
public class AgentDesktopConfigurationDto : ConfigurationModelDto
{
  /// <summary>
  /// A missing key gives null from GetValueOrDefault, so flags come out false, int.TryParse and
  /// TimeSpan.TryParse fail and leave null, and strings stay null. The flag comparison is exact, so
  /// "True" or "TRUE" read as false. For example, an interval of "15" gives 15 and "abc" gives
  /// null. A time of "08:30" gives 8 hours 30 minutes, while a bare "8" parses as 8 days.
  /// </summary>
  public static AgentDesktopConfigurationDto FromValues(Dictionary<string, string> values)
  {
    // Every bool? flag is assigned true or false here, never null, even though the property type
    // allows null. AgentRemoteManagementChatEnabled is read from "AgentGeneralChatEnabled", and
    // the authentication server properties from keys with the "AgentModules" prefix; GetValues
    // writes the same literal keys. The port is a non-nullable int, so a missing or non-numeric
    // value such as "" gives 0 rather than null, and "8080" gives 8080.
    var configuration = new AgentDesktopConfigurationDto()
    {
      AgentGeneralUIEnabled = values.GetValueOrDefault(nameof(AgentGeneralUIEnabled)) == "true",
      AgentGeneralUIStartupNotification = values.GetValueOrDefault(nameof(AgentGeneralUIStartupNotification)) == "true",
      AgentGeneralServiceProcessKillPrevention = values.GetValueOrDefault(nameof(AgentGeneralServiceProcessKillPrevention)) == "true",
      AgentGeneralServiceUninstallPrevention = values.GetValueOrDefault(nameof(AgentGeneralServiceUninstallPrevention)) == "true",
      AgentGeneralServiceTurnOffPrevention = values.GetValueOrDefault(nameof(AgentGeneralServiceTurnOffPrevention)) == "true",
      AgentGeneralWorktimeAutomaticRestartEnabled = values.GetValueOrDefault(nameof(AgentGeneralWorktimeAutomaticRestartEnabled)) == "true",
      AgentGeneralWorktimeAutomaticRestartInterval = int.TryParse(values.GetValueOrDefault(nameof(AgentGeneralWorktimeAutomaticRestartInterval)), out var workTimeAutomaticRestartIntervalValue) ? workTimeAutomaticRestartIntervalValue : null,
      AgentGeneralWorktimeAutomaticRestartTime = TimeSpan.TryParse(values.GetValueOrDefault(nameof(AgentGeneralWorktimeAutomaticRestartTime)), out var workTimeAutomaticRestartTimeValue) ? workTimeAutomaticRestartTimeValue : null,
      AgentGeneralWorktimeAutomaticShutdownEnabled = values.GetValueOrDefault(nameof(AgentGeneralWorktimeAutomaticShutdownEnabled)) == "true",
      AgentGeneralWorktimeAutomaticShutdownTime = TimeSpan.TryParse(values.GetValueOrDefault(nameof(AgentGeneralWorktimeAutomaticShutdownTime)), out var workTimeAutomaticShutdownTimeValue) ? workTimeAutomaticShutdownTimeValue : null,
      AgentGeneralDiagnosticsDebugMode = values.GetValueOrDefault(nameof(AgentGeneralDiagnosticsDebugMode)) == "true",
      AgentManagementHardwareScanInterval = int.TryParse(values.GetValueOrDefault(nameof(AgentManagementHardwareScanInterval)), out var hardwareScanIntervalValue) ? hardwareScanIntervalValue : null,
      AgentManagementHardwareScanTime = TimeSpan.TryParse(values.GetValueOrDefault(nameof(AgentManagementHardwareScanTime)), out var hardwareScanTimeValue) ? hardwareScanTimeValue : null,
      AgentManagementSoftwareScanInterval = int.TryParse(values.GetValueOrDefault(nameof(AgentManagementSoftwareScanInterval)), out var softwareScanIntervalValue) ? softwareScanIntervalValue : null,
      AgentManagementSoftwareScanTime = TimeSpan.TryParse(values.GetValueOrDefault(nameof(AgentManagementSoftwareScanTime)), out var softwareScanTimeValue) ? softwareScanTimeValue : null,
      AgentManagementProcessScanEnabled = values.GetValueOrDefault(nameof(AgentManagementProcessScanEnabled)) == "true",
      AgentManagementProcessScanInterval = int.TryParse(values.GetValueOrDefault(nameof(AgentManagementProcessScanInterval)), out var processIntervalValue) ? processIntervalValue : null,
      AgentManagementProcessScanBlackList = values.GetValueOrDefault(nameof(AgentManagementProcessScanBlackList)),
      AgentManagementFileScanEnabled = values.GetValueOrDefault(nameof(AgentManagementFileScanEnabled)) == "true",
      AgentManagementFileScanInterval = int.TryParse(values.GetValueOrDefault(nameof(AgentManagementFileScanInterval)), out var fileIntervalValue) ? fileIntervalValue : null,
      AgentManagementFileScanTime = TimeSpan.TryParse(values.GetValueOrDefault(nameof(AgentManagementFileScanTime)), out var fileTimeValue) ? fileTimeValue : null,
      AgentManagementFileScanMask = values.GetValueOrDefault(nameof(AgentManagementFileScanMask)),
      AgentManagementSystemResourcesScanInterval = int.TryParse(values.GetValueOrDefault(nameof(AgentManagementSystemResourcesScanInterval)), out var systemResourcesIntervalValue) ? systemResourcesIntervalValue : null,
      AgentServiceDeskDesktopIconEnabled = values.GetValueOrDefault(nameof(AgentServiceDeskDesktopIconEnabled)) == "true",
      AgentServiceDeskAddress = values.GetValueOrDefault(nameof(AgentServiceDeskAddress)),
      AgentServiceDeskDesktopIconName = values.GetValueOrDefault(nameof(AgentServiceDeskDesktopIconName)),
      AgentServiceDeskDesktopIconAutoLogin = values.GetValueOrDefault(nameof(AgentServiceDeskDesktopIconAutoLogin)) == "true",
      AgentRemoteManagementDesktopPreviewEnabled = values.GetValueOrDefault(nameof(AgentRemoteManagementDesktopPreviewEnabled)) == "true",
      AgentRemoteManagementDesktopPreviewConfirmation = values.GetValueOrDefault(nameof(AgentRemoteManagementDesktopPreviewConfirmation)) == "true",
      AgentRemoteManagementVNCShowIcon = values.GetValueOrDefault(nameof(AgentRemoteManagementVNCShowIcon)) == "true",
      AgentRemoteManagementMsraEnabled = values.GetValueOrDefault(nameof(AgentRemoteManagementMsraEnabled)) == "true",
      AgentRemoteManagementMsraInvitationGenerationConfirmation = values.GetValueOrDefault(nameof(AgentRemoteManagementMsraInvitationGenerationConfirmation)) == "true",
      AgentRemoteManagementFileTransferEnabled = values.GetValueOrDefault(nameof(AgentRemoteManagementFileTransferEnabled)) == "true",
      AgentRemoteManagementFileTransferConfirmation = values.GetValueOrDefault(nameof(AgentRemoteManagementFileTransferConfirmation)) == "true",
      AgentRemoteManagementRemoteCommandLineEnabled = values.GetValueOrDefault(nameof(AgentRemoteManagementRemoteCommandLineEnabled)) == "true",
      AgentRemoteManagementMsiInstallationEnabled = values.GetValueOrDefault(nameof(AgentRemoteManagementMsiInstallationEnabled)) == "true",
      AgentRemoteManagementMsiInstallationConfirmation = values.GetValueOrDefault(nameof(AgentRemoteManagementMsiInstallationConfirmation)) == "true",
      AgentRemoteManagementChatEnabled = values.GetValueOrDefault("AgentGeneralChatEnabled") == "true",
      AgentRemoteManagementIAmtVProPassword = values.GetValueOrDefault(nameof(AgentRemoteManagementIAmtVProPassword)),
      AgentRemoteManagementIAmtVProBiosPassword = values.GetValueOrDefault(nameof(AgentRemoteManagementIAmtVProBiosPassword)),
      AuthenticationServerEnabled = values.GetValueOrDefault("AgentModulesAuthenticationServerEnabled") == "true",
      AuthenticationServerPort = int.TryParse(values.GetValueOrDefault("AgentModulesAuthenticationServerPort"), out var port) ? port : 0,
      AuthenticationServerSupportedDomains = values.GetValueOrDefault("AgentModulesAuthenticationServerSupportedDomains"),
      AuthenticationServerBaseAddress = values.GetValueOrDefault("AgentModulesAuthenticationServerBaseAddress")
    };
    // No range checks are applied: an interval of "-5" is kept as -5 and a port of "70000" as
    // 70000.
    return configuration;
  }

  /// <summary>
  /// The values FromValues reads, under the same keys; flags are written as lowercase "true"/"false"
  /// because FromValues only reads lowercase "true" as set.
  /// </summary>
  public override IEnumerable<ConfigurationDto> GetValues()
  {
    // As an iterator, GetValues reads each property only when the caller enumerates that entry, so
    // property changes made after the call but before enumeration still show up in the output.
    // Entries come out in the same order in which FromValues assigns them.
    yield return new ConfigurationDto { Key = nameof(AgentGeneralUIEnabled), Value = ToValue(AgentGeneralUIEnabled) };
    yield return new ConfigurationDto { Key = nameof(AgentGeneralUIStartupNotification), Value = ToValue(AgentGeneralUIStartupNotification) };
    yield return new ConfigurationDto { Key = nameof(AgentGeneralServiceProcessKillPrevention), Value = ToValue(AgentGeneralServiceProcessKillPrevention) };
    yield return new ConfigurationDto { Key = nameof(AgentGeneralServiceUninstallPrevention), Value = ToValue(AgentGeneralServiceUninstallPrevention) };
    yield return new ConfigurationDto { Key = nameof(AgentGeneralServiceTurnOffPrevention), Value = ToValue(AgentGeneralServiceTurnOffPrevention) };
    yield return new ConfigurationDto { Key = nameof(AgentGeneralWorktimeAutomaticRestartEnabled), Value = ToValue(AgentGeneralWorktimeAutomaticRestartEnabled) };
    // A null int? boxes to null, so an unset interval is written with a null Value; on reload
    // FromValues fails int.TryParse on it and restores null. A value of 15 is written as "15".
    yield return new ConfigurationDto { Key = nameof(AgentGeneralWorktimeAutomaticRestartInterval), Value = ToValue(AgentGeneralWorktimeAutomaticRestartInterval) };
    // A TimeSpan is written by its ToString, so 8 hours 30 minutes becomes "08:30:00", which
    // TimeSpan.TryParse reads back to the same value.
    yield return new ConfigurationDto { Key = nameof(AgentGeneralWorktimeAutomaticRestartTime), Value = ToValue(AgentGeneralWorktimeAutomaticRestartTime) };
    // This flag is a bool?. A null is written as a null Value, which FromValues reads back as
    // false, so a null does not survive a save and reload.
    yield return new ConfigurationDto { Key = nameof(AgentGeneralWorktimeAutomaticShutdownEnabled), Value = ToValue(AgentGeneralWorktimeAutomaticShutdownEnabled) };
    yield return new ConfigurationDto { Key = nameof(AgentGeneralWorktimeAutomaticShutdownTime), Value = ToValue(AgentGeneralWorktimeAutomaticShutdownTime) };
    yield return new ConfigurationDto { Key = nameof(AgentGeneralDiagnosticsDebugMode), Value = ToValue(AgentGeneralDiagnosticsDebugMode) };
    yield return new ConfigurationDto { Key = nameof(AgentManagementHardwareScanInterval), Value = ToValue(AgentManagementHardwareScanInterval) };
    yield return new ConfigurationDto { Key = nameof(AgentManagementHardwareScanTime), Value = ToValue(AgentManagementHardwareScanTime) };
    yield return new ConfigurationDto { Key = nameof(AgentManagementSoftwareScanInterval), Value = ToValue(AgentManagementSoftwareScanInterval) };
    yield return new ConfigurationDto { Key = nameof(AgentManagementSoftwareScanTime), Value = ToValue(AgentManagementSoftwareScanTime) };
    yield return new ConfigurationDto { Key = nameof(AgentManagementProcessScanEnabled), Value = ToValue(AgentManagementProcessScanEnabled) };
    yield return new ConfigurationDto { Key = nameof(AgentManagementProcessScanInterval), Value = ToValue(AgentManagementProcessScanInterval) };
    // Strings go through ToValue's ToString branch and are written unchanged, with null kept as
    // null.
    yield return new ConfigurationDto { Key = nameof(AgentManagementProcessScanBlackList), Value = ToValue(AgentManagementProcessScanBlackList) };
    yield return new ConfigurationDto { Key = nameof(AgentManagementFileScanEnabled), Value = ToValue(AgentManagementFileScanEnabled) };
    yield return new ConfigurationDto { Key = nameof(AgentManagementFileScanInterval), Value = ToValue(AgentManagementFileScanInterval) };
    yield return new ConfigurationDto { Key = nameof(AgentManagementFileScanTime), Value = ToValue(AgentManagementFileScanTime) };
    yield return new ConfigurationDto { Key = nameof(AgentManagementFileScanMask), Value = ToValue(AgentManagementFileScanMask) };
    yield return new ConfigurationDto { Key = nameof(AgentManagementSystemResourcesScanInterval), Value = ToValue(AgentManagementSystemResourcesScanInterval) };
    yield return new ConfigurationDto { Key = nameof(AgentServiceDeskDesktopIconEnabled), Value = ToValue(AgentServiceDeskDesktopIconEnabled) };
    yield return new ConfigurationDto { Key = nameof(AgentServiceDeskAddress), Value = ToValue(AgentServiceDeskAddress) };
    yield return new ConfigurationDto { Key = nameof(AgentServiceDeskDesktopIconName), Value = ToValue(AgentServiceDeskDesktopIconName) };
    yield return new ConfigurationDto { Key = nameof(AgentServiceDeskDesktopIconAutoLogin), Value = ToValue(AgentServiceDeskDesktopIconAutoLogin) };
    yield return new ConfigurationDto { Key = nameof(AgentRemoteManagementDesktopPreviewEnabled), Value = ToValue(AgentRemoteManagementDesktopPreviewEnabled) };
    yield return new ConfigurationDto { Key = nameof(AgentRemoteManagementDesktopPreviewConfirmation), Value = ToValue(AgentRemoteManagementDesktopPreviewConfirmation) };
    yield return new ConfigurationDto { Key = nameof(AgentRemoteManagementVNCShowIcon), Value = ToValue(AgentRemoteManagementVNCShowIcon) };
    yield return new ConfigurationDto { Key = nameof(AgentRemoteManagementMsraEnabled), Value = ToValue(AgentRemoteManagementMsraEnabled) };
    yield return new ConfigurationDto { Key = nameof(AgentRemoteManagementMsraInvitationGenerationConfirmation), Value = ToValue(AgentRemoteManagementMsraInvitationGenerationConfirmation) };
    yield return new ConfigurationDto { Key = nameof(AgentRemoteManagementFileTransferEnabled), Value = ToValue(AgentRemoteManagementFileTransferEnabled) };
    yield return new ConfigurationDto { Key = nameof(AgentRemoteManagementFileTransferConfirmation), Value = ToValue(AgentRemoteManagementFileTransferConfirmation) };
    yield return new ConfigurationDto { Key = nameof(AgentRemoteManagementRemoteCommandLineEnabled), Value = ToValue(AgentRemoteManagementRemoteCommandLineEnabled) };
    yield return new ConfigurationDto { Key = nameof(AgentRemoteManagementMsiInstallationEnabled), Value = ToValue(AgentRemoteManagementMsiInstallationEnabled) };
    yield return new ConfigurationDto { Key = nameof(AgentRemoteManagementMsiInstallationConfirmation), Value = ToValue(AgentRemoteManagementMsiInstallationConfirmation) };
    // The key here is a literal, not the property name. It must stay identical to the one
    // FromValues reads, or the chat flag will always load as false.
    yield return new ConfigurationDto { Key = "AgentGeneralChatEnabled", Value = ToValue(AgentRemoteManagementChatEnabled) };
    yield return new ConfigurationDto { Key = nameof(AgentRemoteManagementIAmtVProPassword), Value = ToValue(AgentRemoteManagementIAmtVProPassword) };
    yield return new ConfigurationDto { Key = nameof(AgentRemoteManagementIAmtVProBiosPassword), Value = ToValue(AgentRemoteManagementIAmtVProBiosPassword) };
    // These four keys are literals with an "AgentModules" prefix, so renaming the authentication
    // server properties does not change what is stored.
    yield return new ConfigurationDto { Key = "AgentModulesAuthenticationServerEnabled", Value = ToValue(AuthenticationServerEnabled) };
    // The port is never null, so this always writes digits, and "0" when the port was missing or
    // unparsable on load.
    yield return new ConfigurationDto { Key = "AgentModulesAuthenticationServerPort", Value = ToValue(AuthenticationServerPort) };
    yield return new ConfigurationDto { Key = "AgentModulesAuthenticationServerSupportedDomains", Value = ToValue(AuthenticationServerSupportedDomains) };
    yield return new ConfigurationDto { Key = "AgentModulesAuthenticationServerBaseAddress", Value = ToValue(AuthenticationServerBaseAddress) };
  }

  /// <summary>
  /// Formats one setting for storage. The null arm is tested first, so a null reference never
  /// reaches ToString. A boxed bool, including a non-null bool?, matches the second arm and becomes
  /// lowercase "true" or "false". Ints, TimeSpans and strings use ToString, so 15 becomes "15".
  /// </summary>
  private static string? ToValue(object? value) => value switch
  {
    null => null,
    bool flag => flag ? "true" : "false",
    _ => value.ToString(),
  };

  #region General

  /// <summary>
  /// These are non-nullable flags. FromValues sets each to false when its key is missing or not
  /// exactly "true", and GetValues always writes "true" or "false" for them.
  /// </summary>
  public bool AgentGeneralUIEnabled { get; set; }
  public bool AgentGeneralUIStartupNotification { get; set; }
  public bool AgentGeneralServiceProcessKillPrevention { get; set; }
  public bool AgentGeneralServiceUninstallPrevention { get; set; }
  public bool AgentGeneralServiceTurnOffPrevention { get; set; }
  public bool AgentGeneralWorktimeAutomaticRestartEnabled { get; set; }
  /// <summary>
  /// Null when the stored value is missing or is not an integer.
  /// </summary>
  public int? AgentGeneralWorktimeAutomaticRestartInterval { get; set; }
  public TimeSpan? AgentGeneralWorktimeAutomaticRestartTime { get; set; }
  /// <summary>
  /// Although nullable, this and the other bool? flags always get true or false from FromValues;
  /// null appears only when a caller sets it directly.
  /// </summary>
  public bool? AgentGeneralWorktimeAutomaticShutdownEnabled { get; set; }
  public TimeSpan? AgentGeneralWorktimeAutomaticShutdownTime { get; set; }
  public bool? AgentGeneralDiagnosticsDebugMode { get; set; }

  #endregion

  #region Management

  /// <summary>
  /// Scan intervals and times are nullable. A missing or unparsable value loads as null and is
  /// written back as a null Value.
  /// </summary>
  public int? AgentManagementHardwareScanInterval { get; set; }
  public TimeSpan? AgentManagementHardwareScanTime { get; set; }
  public int? AgentManagementSoftwareScanInterval { get; set; }
  public TimeSpan? AgentManagementSoftwareScanTime { get; set; }
  public bool? AgentManagementProcessScanEnabled { get; set; }
  public int? AgentManagementProcessScanInterval { get; set; }
  /// <summary>
  /// This is kept as a raw string, and so is AgentManagementFileScanMask; neither is parsed or
  /// checked here.
  /// </summary>
  public string? AgentManagementProcessScanBlackList { get; set; }
  public bool? AgentManagementFileScanEnabled { get; set; }
  public int? AgentManagementFileScanInterval { get; set; }
  public TimeSpan? AgentManagementFileScanTime { get; set; }
  public string? AgentManagementFileScanMask { get; set; }
  public int? AgentManagementSystemResourcesScanInterval { get; set; }

  #endregion

  #region Service Desk

  /// <summary>
  /// Service desk flags follow the exact lowercase "true" rule. The address and icon name are raw
  /// strings, and are null when their keys are missing.
  /// </summary>
  public bool? AgentServiceDeskDesktopIconEnabled { get; set; }
  public string? AgentServiceDeskAddress { get; set; }
  public string? AgentServiceDeskDesktopIconName { get; set; }
  public bool? AgentServiceDeskDesktopIconAutoLogin { get; set; }

  #endregion

  #region Remote Management

  public bool? AgentRemoteManagementDesktopPreviewEnabled { get; set; }
  public bool? AgentRemoteManagementDesktopPreviewConfirmation { get; set; }
  public bool? AgentRemoteManagementVNCShowIcon { get; set; }
  public bool? AgentRemoteManagementFileTransferEnabled { get; set; }
  public bool? AgentRemoteManagementFileTransferConfirmation { get; set; }
  public bool? AgentRemoteManagementRemoteCommandLineEnabled { get; set; }
  public bool? AgentRemoteManagementMsiInstallationEnabled { get; set; }
  public bool? AgentRemoteManagementMsiInstallationConfirmation { get; set; }
  public bool? AgentRemoteManagementChatEnabled { get; set; }
  /// <summary>
  /// Both password strings are read and written unchanged as raw strings, and are null when their
  /// keys are missing.
  /// </summary>
  public string? AgentRemoteManagementIAmtVProPassword { get; set; }
  public string? AgentRemoteManagementIAmtVProBiosPassword { get; set; }
  public bool? AgentRemoteManagementMsraEnabled { get; set; }
  public bool? AgentRemoteManagementMsraInvitationGenerationConfirmation { get; set; }

  #endregion
  #region Authentication Server

  /// <summary>
  /// These two properties are non-nullable, so FromValues yields false and 0 when their
  /// "AgentModules" keys are missing, and GetValues always writes a value for both.
  /// </summary>
  public bool AuthenticationServerEnabled { get; set; }
  public int AuthenticationServerPort { get; set; }
  public string? AuthenticationServerSupportedDomains { get; set; }
  public string? AuthenticationServerBaseAddress { get; set; }

  #endregion
}
