/*
 * Carries three mask strings between the configuration dictionary and typed properties without
 * parsing them. AssetMask and AssetNameValueMask load as null when their keys are missing. The
 * administrative accounts mask list falls back to a fixed default only when its key is absent, not
 * when it holds an empty string.
 */
using System.Collections.Generic;
using Pelbefen.Shared;

namespace Pelbefen.Web.DTO.Settings.Configuration;

public class AssetMaskConfigurationDto : ConfigurationModelDto
{
  public static AssetMaskConfigurationDto FromValues(Dictionary<string, string> values) => new AssetMaskConfigurationDto()
  {
    AssetMask = values.GetValueOrDefault(ConfigurationKey.AssetMask),
    AssetNameValueMask = values.GetValueOrDefault(ConfigurationKey.AssetNameValueMask),
    AllowedUserAccountsWithAdministrativePrivilegesMaskList = values.GetValueOrDefault(ConfigurationKey.AllowedUserAccountsWithAdministrativePrivilegesMaskList, ".\\Administrator:*"),
  };

  public string AssetMask { get; set; }
  public string AssetNameValueMask { get; set; }
  public string AllowedUserAccountsWithAdministrativePrivilegesMaskList { get; set; }

  public override IEnumerable<ConfigurationDto> GetValues()
  {
    yield return new ConfigurationDto()
    {
      Key = ConfigurationKey.AssetMask,
      Value = AssetMask,
    };
    yield return new ConfigurationDto()
    {
      Key = ConfigurationKey.AssetNameValueMask,
      Value = AssetNameValueMask,
    };
    // The list is written as currently held, so a default picked up on load is written out like
    // any other value.
    yield return new ConfigurationDto()
    {
      Key = ConfigurationKey.AllowedUserAccountsWithAdministrativePrivilegesMaskList,
      Value = AllowedUserAccountsWithAdministrativePrivilegesMaskList,
    };
  }
}
