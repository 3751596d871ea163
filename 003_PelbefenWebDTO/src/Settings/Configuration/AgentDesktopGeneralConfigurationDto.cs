/*
 * Holds two agent desktop settings, the configuration priority and whether legacy password
 * authentication is allowed. It loads them from a key dictionary and writes them back. A missing
 * priority defaults to LocationStructure, and a missing or unparsable legacy flag defaults to
 * true.
 */
using System;
using System.Collections.Generic;
using Pelbefen.Shared;

namespace Pelbefen.Web.DTO.Settings.Configuration;

public class AgentDesktopGeneralConfigurationDto : ConfigurationModelDto
{
  /// <summary>
  /// Enum.Parse throws on a priority string that names no enum member, whereas the flag uses
  /// TryParse and falls back to true.
  /// </summary>
  public static AgentDesktopGeneralConfigurationDto FromValues(Dictionary<string, string> values)
    => new AgentDesktopGeneralConfigurationDto()
    {
      ConfigurationPriority = Enum.Parse<AgentDesktopConfigurationPriority>(values.GetValueOrDefault("AgentDesktopConfigurationPriority", AgentDesktopConfigurationPriority.LocationStructure.ToString())),
      AllowLegacyPasswordAuthentication = bool.TryParse(values.GetValueOrDefault("AgentDesktopAllowLegacyPasswordAuthentication", bool.TrueString), out var allowLegacy) ? allowLegacy : true,
    };

  public AgentDesktopConfigurationPriority ConfigurationPriority { get; set; }

  public bool AllowLegacyPasswordAuthentication { get; set; } = true;

  public override IEnumerable<ConfigurationDto> GetValues()
  {
    yield return new ConfigurationDto()
    {
      Key = "AgentDesktopConfigurationPriority",
      Value = ConfigurationPriority.ToString(),
    };
    // bool.ToString writes "True" or "False", which bool.TryParse accepts on reload.
    yield return new ConfigurationDto()
    {
      Key = "AgentDesktopAllowLegacyPasswordAuthentication",
      Value = AllowLegacyPasswordAuthentication.ToString(),
    };
  }
}
