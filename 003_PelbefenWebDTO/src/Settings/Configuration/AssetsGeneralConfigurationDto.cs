using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;
namespace Pelbefen.Web.DTO.Settings.Configuration;
/// <summary>
/// Typed view of the asset settings; FromValues reads the stored key-value pairs and GetValues
/// writes them back under the same keys.
/// </summary>
public class AssetsGeneralConfigurationDto : ConfigurationModelDto {

    /// <summary>
    /// A flag is true only when its stored value is exactly "1"; a missing key, "0", "true" or any
    /// other text reads as false.
    /// </summary>
    public static AssetsGeneralConfigurationDto FromValues(Dictionary<string, string> values) {

        var dto = new AssetsGeneralConfigurationDto {
            InheritingUsedByPersonToChildAssetsEnabled = values.GetValueOrDefault(ConfigurationKey.AssetInheritingUsedByPersonToChildAssetsEnabled) == "1",
            InheritingPersonOrgStructureWhenAssigningAssetEnabled = values.GetValueOrDefault(ConfigurationKey.InheritingPersonOrgStructureWhenAssigningAssetEnabled) == "1",
            InheritingPersonLocStructureWhenAssigningAssetEnabled = values.GetValueOrDefault(ConfigurationKey.InheritingPersonLocStructureWhenAssigningAssetEnabled) == "1",
            InheritingPersonLocationWhenAssigningAssetEnabled = values.GetValueOrDefault(ConfigurationKey.InheritingPersonLocationWhenAssigningAssetEnabled) == "1",
            InheritingPersonCostCenterWhenAssigningAssetEnabled = values.GetValueOrDefault(ConfigurationKey.InheritingPersonCostCenterWhenAssigningAssetEnabled) == "1",
            AssetsReturnToOrgStructureEnabled = values.GetValueOrDefault(ConfigurationKey.AssetsReturnToOrgStructureEnabled) == "1",
            AssetsReturnToLocStructureEnabled = values.GetValueOrDefault(ConfigurationKey.AssetsReturnToLocStructureEnabled) == "1",
        };

        // A missing or unparseable stored value gives null rather than throwing, so a bad entry
        // only clears the default.
        dto.AssetsReturnToOrgStructureDefaultValueId = Guid.TryParse(values.GetValueOrDefault(ConfigurationKey.AssetsReturnToOrgStructureDefaultValue), out var assetsReturnToOrgStructureDefaultValue) ? assetsReturnToOrgStructureDefaultValue : null;
        dto.AssetsReturnToLocStructureDefaultValueId = Guid.TryParse(values.GetValueOrDefault(ConfigurationKey.AssetsReturnToLocStructureDefaultValue), out var assetsReturnToLocStructureDefaultValue) ? assetsReturnToLocStructureDefaultValue : null;
        // These flags follow the same exact-"1" rule as the initializer above.
        dto.OpenDetailsAfterCreateAsset = values.GetValueOrDefault(ConfigurationKey.OpenDetailsAfterCreateAsset) == "1";
        dto.ValidateRequiredAssetAttributesOnAssigningAssetEnabled = values.GetValueOrDefault(ConfigurationKey.ValidateRequiredAssetAttributesOnAssigningAssetEnabled) == "1";
        dto.ShowAssetUsedByInAssetDetails = values.GetValueOrDefault(ConfigurationKey.ShowAssetUsedByInAssetDetails) == "1";
        dto.ShowAssetManagedByInAssetDetails = values.GetValueOrDefault(ConfigurationKey.ShowAssetManagedByInAssetDetails) == "1";
        dto.ShowAssetInventoryNoInAssetDetails = values.GetValueOrDefault(ConfigurationKey.ShowAssetInventoryNoInAssetDetails) == "1";

        return dto;
    }

    public bool InheritingUsedByPersonToChildAssetsEnabled { get; set; }

    public bool InheritingPersonOrgStructureWhenAssigningAssetEnabled { get; set; }

    public bool InheritingPersonLocStructureWhenAssigningAssetEnabled { get; set; }

    public bool InheritingPersonLocationWhenAssigningAssetEnabled { get; set; }

    public bool InheritingPersonCostCenterWhenAssigningAssetEnabled { get; set; }

    public bool AssetsReturnToOrgStructureEnabled { get; set; }

    public bool AssetsReturnToLocStructureEnabled { get; set; }

    public Guid? AssetsReturnToOrgStructureDefaultValueId { get; set; }

    public Guid? AssetsReturnToLocStructureDefaultValueId { get; set; }

    public bool OpenDetailsAfterCreateAsset { get; set; }

    public bool ValidateRequiredAssetAttributesOnAssigningAssetEnabled { get; set; }

    public bool ShowAssetUsedByInAssetDetails { get; set; }

    public bool ShowAssetManagedByInAssetDetails { get; set; }

    public bool ShowAssetInventoryNoInAssetDetails { get; set; }

    /// <summary>
    /// Flags are written as "1" or "0", the only forms FromValues reads back as true and false.
    /// </summary>
    public override IEnumerable<ConfigurationDto> GetValues() {
        yield return new ConfigurationDto {
            Key = ConfigurationKey.AssetInheritingUsedByPersonToChildAssetsEnabled,
            Value = InheritingUsedByPersonToChildAssetsEnabled ? "1" : "0"
        };
        yield return new ConfigurationDto {
            Key = ConfigurationKey.InheritingPersonOrgStructureWhenAssigningAssetEnabled,
            Value = InheritingPersonOrgStructureWhenAssigningAssetEnabled ? "1" : "0"
        };
        yield return new ConfigurationDto {
            Key = ConfigurationKey.InheritingPersonLocStructureWhenAssigningAssetEnabled,
            Value = InheritingPersonLocStructureWhenAssigningAssetEnabled ? "1" : "0"
        };
        yield return new ConfigurationDto {
            Key = ConfigurationKey.InheritingPersonLocationWhenAssigningAssetEnabled,
            Value = InheritingPersonLocationWhenAssigningAssetEnabled ? "1" : "0"
        };
        yield return new ConfigurationDto {
            Key = ConfigurationKey.InheritingPersonCostCenterWhenAssigningAssetEnabled,
            Value = InheritingPersonCostCenterWhenAssigningAssetEnabled ? "1" : "0"
        };
        yield return new ConfigurationDto {
            Key = ConfigurationKey.AssetsReturnToOrgStructureEnabled,
            Value = AssetsReturnToOrgStructureEnabled ? "1" : "0"
        };
        yield return new ConfigurationDto {
            Key = ConfigurationKey.AssetsReturnToLocStructureEnabled,
            Value = AssetsReturnToLocStructureEnabled ? "1" : "0"
        };
        yield return new ConfigurationDto {
            Key = ConfigurationKey.OpenDetailsAfterCreateAsset,
            Value = OpenDetailsAfterCreateAsset ? "1" : "0"
        };
        yield return new ConfigurationDto {
            Key = ConfigurationKey.ValidateRequiredAssetAttributesOnAssigningAssetEnabled,
            Value = ValidateRequiredAssetAttributesOnAssigningAssetEnabled ? "1" : "0"
        };
        yield return new ConfigurationDto {
            Key = ConfigurationKey.ShowAssetUsedByInAssetDetails,
            Value = ShowAssetUsedByInAssetDetails ? "1" : "0"
        };
        yield return new ConfigurationDto {
            Key = ConfigurationKey.ShowAssetManagedByInAssetDetails,
            Value = ShowAssetManagedByInAssetDetails ? "1" : "0"
        };
        yield return new ConfigurationDto {
            Key = ConfigurationKey.ShowAssetInventoryNoInAssetDetails,
            Value = ShowAssetInventoryNoInAssetDetails ? "1" : "0"
        };
        // ShowAssetInventoryNoInAssetDetails is yielded a second time here, so callers receive
        // that key twice with the same value.
        yield return new ConfigurationDto {
            Key = ConfigurationKey.ShowAssetInventoryNoInAssetDetails,
            Value = ShowAssetInventoryNoInAssetDetails ? "1" : "0"
        };
        // Calling ToString on a null Guid? gives an empty string, so a missing default is stored
        // as "" and FromValues reads it back as null.
        yield return new ConfigurationDto {
            Key = ConfigurationKey.AssetsReturnToLocStructureDefaultValue,
            Value = AssetsReturnToLocStructureDefaultValueId.ToString() ?? ""
        };
        yield return new ConfigurationDto {
            Key = ConfigurationKey.AssetsReturnToOrgStructureDefaultValue,
            Value = AssetsReturnToOrgStructureDefaultValueId.ToString() ?? ""
        };
    }
}
