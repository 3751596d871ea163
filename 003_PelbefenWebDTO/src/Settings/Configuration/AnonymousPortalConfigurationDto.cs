/*
 * Maps the anonymous portal switch to a bool and back. FromValues compares against
 * bool.TrueString, "True", which is what bool.ToString writes in GetValues, so a missing key or
 * lowercase "true" loads as false.
 */
using System.Collections.Generic;
using Pelbefen.Shared;

namespace Pelbefen.Web.DTO.Settings.Configuration;

public class AnonymousPortalConfigurationDto : ConfigurationModelDto
{
  public static AnonymousPortalConfigurationDto FromValues(Dictionary<string, string> values) => new AnonymousPortalConfigurationDto()
  {
    PortalEnabled = values.GetValueOrDefault(ConfigurationKey.AnonymousPortalEnabled) == bool.TrueString,
  };

  public bool PortalEnabled { get; set; }

  public override IEnumerable<ConfigurationDto> GetValues()
  {
    yield return new ConfigurationDto()
    {
      Key = ConfigurationKey.AnonymousPortalEnabled,
      Value = PortalEnabled.ToString(),
    };
  }
}
