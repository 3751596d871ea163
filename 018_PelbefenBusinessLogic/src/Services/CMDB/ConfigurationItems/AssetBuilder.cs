/*
 * Builds a new Asset through chained calls: the constructor fixes its id and DralaDexId, the Add
 * methods store the asset type and attribute values, and BuildAsync maps the attributes, assigns
 * the inventory and auto numbers, and sets the name. Numbering reads the per-type and global
 * counters, fills a mask taken from the asset type or from configuration, and writes both counters
 * back without committing, so they persist only when the caller saves the context. Naming fills a
 * separate configured mask with the same code and date tokens.
 */
using Microsoft.Extensions.Logging;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using System.Text.RegularExpressions;

namespace Pelbefen.BusinessLogic.Services.CMDB.ConfigurationItems;

public class AssetBuilder
{
    private readonly DAOContext context;
    /// <summary>
    /// Created once per builder; BuildAsync changes and returns this same instance every time it is
    /// called.
    /// </summary>
    private Asset asset;
    /// <summary>
    /// Stays null until AddAttributes is called, and BuildAsync skips attribute mapping while it is
    /// null.
    /// </summary>
    private List<AttributeValueForManipulationDto>? attributes;

    public AssetBuilder(DAOContext context)
    {
        this.context = context;
        // The id is generated here, and DralaDexId is copied from the context at construction
        // time.
        asset = new Asset
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId
        };
    }

    public AssetBuilder AddAssetType(Guid assetType)
    {
        asset.AssetTypeId = assetType;
        return this;
    }

    public AssetBuilder AddAttributes(List<AttributeValueForManipulationDto> attributes)
    {
        this.attributes = attributes;
        return this;
    }

    public async Task<Asset> BuildAsync()
    {
        if (attributes != null)
        {
            await MapAttributes(asset, attributes);
        }

        // Attributes are mapped first so that any asset fields they set are in place when the
        // masks below read AssetTypeId and OrganizationId.
        await GenerateAssetAutoNumber(asset);
        await GenerateName(asset);
        return asset;
    }

    private async Task MapAttributes(Asset asset, List<AttributeValueForManipulationDto> attributeValues)
    {
        // The organizational-structure system definition is appended so that values referring to
        // it can be matched as well.
        List<AttributeDefinition> attributes = (await context.AttributeDefinitionDAORepository.GetAllAsync(1, 1, new DataQuery())).Data;
        attributes.Add(await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.CIOrganizationalStructure));
        foreach (AttributeValueForManipulationDto value in attributeValues)
        {
            // Values whose AttributeId has no definition are skipped silently, and repeated values
            // for one attribute are applied in list order.
            AttributeDefinition? dynAttr = attributes.Where(x => x.Id == value.AttributeId).FirstOrDefault();
            if (dynAttr != null)
            {
                asset.UpdateAttributeValue(dynAttr, value);
            }
        }
    }


    /// <summary>
    /// Both counters are incremented before use. For example, a stored type counter of 41 and a
    /// global counter of 1000 pass 42 and 1001 to the overload.
    /// </summary>
    public async Task GenerateAssetAutoNumber(Asset asset)
    {
        int lastAutoAssetTypeNumber = await context.AssetCITypesRepository.GetLastAutoNumber(asset.AssetTypeId);
        int assetTypeLastAutoNumber = lastAutoAssetTypeNumber + 1;

        int lastAutoAssetNumber = await context.Configuration.GetIntValue(ConfigurationKey.LastAssetAutoNumber) + 1;
        await GenerateAssetAutoNumber(asset, assetTypeLastAutoNumber, lastAutoAssetNumber);
    }

    /// <summary>
    /// Expects counters that are already incremented, and writes exactly these values back as the
    /// new last numbers.
    /// </summary>
    public async Task GenerateAssetAutoNumber(Asset asset, int assetTypeLastAutoNumber, int globalAssetLastAutoNumber)
    {
        string? assetTypeMask = await context.AssetCITypesRepository.GetMask(asset.AssetTypeId);
        string globalAssetMask = await context.Configuration.GetValueByKey(ConfigurationKey.AssetMask, "");
        string? assetTypeCode = "";
        string? organizationCode = "";
        string? autoAssetTypeOrganization = "";
        // Codes are fetched only when one of the two masks uses their token, which avoids needless
        // repository calls.
        if (assetTypeMask?.Contains("%AssetTypeCode%") == true || globalAssetMask?.Contains("%AssetTypeCode%") == true)
        {
            assetTypeCode = await context.AssetCITypesRepository.GetCode(asset.AssetTypeId);
        }

        if (assetTypeMask?.Contains("%OrganizationCode%") == true || globalAssetMask?.Contains("%OrganizationCode%") == true)
        {
            organizationCode = asset.OrganizationId.HasValue ? await context.OrganizationsRepository.GetOrganizationCode(asset.OrganizationId.Value) : "";
        }

        // The check leaves out the percent signs so that padded forms such as
        // %AutoAssetTypeOrganization0x4% also trigger the count. If 6 assets already share the
        // type and organization, the value is "7".
        if (assetTypeMask?.Contains("AutoAssetTypeOrganization") == true || globalAssetMask?.Contains("AutoAssetTypeOrganization") == true)
        {
            int nextAutoAssetTypeOrganization = await context.AssetRepository.GetTotalAssetsForTypeAndOrganization(asset.AssetTypeId, asset.OrganizationId.GetValueOrDefault()) + 1;
            autoAssetTypeOrganization = nextAutoAssetTypeOrganization.ToString();
        }

        // A non-blank type mask takes precedence over the global mask. If neither mask is set,
        // InventoryNo is left unchanged.
        if (!string.IsNullOrWhiteSpace(assetTypeMask) && !string.IsNullOrEmpty(assetTypeMask))
        {
            asset.InventoryNo = GenerateNextNumber(assetTypeLastAutoNumber, globalAssetLastAutoNumber, assetTypeCode, organizationCode, autoAssetTypeOrganization, assetTypeMask);
        }
        else if (!string.IsNullOrEmpty(globalAssetMask))
        {
            asset.InventoryNo = GenerateNextNumber(assetTypeLastAutoNumber, globalAssetLastAutoNumber, assetTypeCode, organizationCode, autoAssetTypeOrganization, globalAssetMask);
        }

        // AutoNumber receives the global counter whether or not any mask was applied.
        asset.AutoNumber = globalAssetLastAutoNumber;


        // Both counters advance even when no InventoryNo was produced, and nothing is committed at
        // this point.
        await context.AssetCITypesRepository.EditLastAutoNumberWithoutCommit(asset.AssetTypeId, assetTypeLastAutoNumber);
        await context.Configuration.EditConfigurationWithoutCommit(ConfigurationKey.LastAssetAutoNumber, globalAssetLastAutoNumber.ToString());
    }

    /// <summary>
    /// Substitutes the mask tokens in a fixed order. For example, the mask
    /// "%AssetTypeCode%-%TypeAuto%" with code "PC" and type number 42 yields "PC-42".
    /// </summary>
    private string GenerateNextNumber(int assetTypeLastAutoNumber, int globalAssetLastAutoNumber, string? assetTypeCode, string? organizationCode, string? autoAssetTypeOrganization, string mask)
    {
        string number = mask;
        // The counter and date tokens are matched case-insensitively, while the code tokens below
        // are case-sensitive. Month and day are not zero-padded, so March 5 gives "3" and "5".
        number = number.Replace("%Auto%", globalAssetLastAutoNumber.ToString(), StringComparison.OrdinalIgnoreCase);
        number = number.Replace("%TypeAuto%", assetTypeLastAutoNumber.ToString(), StringComparison.OrdinalIgnoreCase);
        number = number.Replace("%yyyy%", DateTime.Now.Year.ToString(), StringComparison.OrdinalIgnoreCase);
        number = number.Replace("%mm%", DateTime.Now.Month.ToString(), StringComparison.OrdinalIgnoreCase);
        number = number.Replace("%dd%", DateTime.Now.Day.ToString(), StringComparison.OrdinalIgnoreCase);

        number = number.Replace("%AssetTypeCode%", assetTypeCode);
        number = number.Replace("%OrganizationCode%", organizationCode);
        number = number.Replace("%AutoAssetTypeOrganization%", autoAssetTypeOrganization);
        // Handles padded tokens of the form %Name0xN%. For %AutoAssetTypeOrganization0x4% with the
        // value "7", the digits "4" are parsed and the whole token becomes "0007". A token with no
        // digits after 0x, or whose name lacks AutoAssetTypeOrganization, is left as written.
        var matchingPadWithZero = new Regex(@"\%([^\%]*0x[0-9]*)\%").Matches(number);
        foreach (var match in matchingPadWithZero)
        {
            var regex = new Regex(@"(0x[0-9]*)");
            var padding = regex.Matches(match?.ToString() ?? "")?.FirstOrDefault()?.ToString() ?? "";
            int result = 0;
            if (int.TryParse(padding.Replace("0x", string.Empty), out result))
            {
                if ((match?.ToString() ?? "").Replace(padding, string.Empty).Replace("%", string.Empty).Contains("AutoAssetTypeOrganization"))
                {
                    number = number.Replace(match?.ToString() ?? "", autoAssetTypeOrganization.PadLeft(result, '0'));
                }
            }
        }
        return number;
    }

    public void GenerateDefaultDisplayValue(Asset asset)
    {
        // For example, Name "Laptop" with a null SerialNo gives "Laptop (-)".
        asset.DisplayValue = $"{asset.Name} ({asset.SerialNo ?? "-"})";
    }

    public async Task GenerateName(Asset asset)
    {
        // If the mask is missing or empty, Name keeps whatever value it already had.
        var nameMask = await context.Configuration.GetValueByKey(Shared.ConfigurationKey.AssetNameValueMask);
        if (!string.IsNullOrEmpty(nameMask))
            asset.Name = await GenerateNameFromMask(asset, nameMask);
    }

    /// <summary>
    /// Uses the same substitution as inventory numbers but reads no counters, so %Auto% and
    /// %TypeAuto% stay in the name as written. Code tokens are case-sensitive here and date tokens
    /// are not.
    /// </summary>
    public async Task<string> GenerateNameFromMask(Asset asset, string mask)
    {
        var result = mask;
        var assetTypeCode = "";
        var organizationCode = "";
        var autoAssetTypeOrganization = "";

        if (mask.Contains("%AssetTypeCode%"))
        {
            assetTypeCode = await context.AssetCITypesRepository.GetCode(asset.AssetTypeId);
        }

        if (mask.Contains("%OrganizationCode%"))
        {
            organizationCode = asset.OrganizationId.HasValue ? await context.OrganizationsRepository.GetOrganizationCode(asset.OrganizationId.Value) : "";
        }

        if (mask.Contains("AutoAssetTypeOrganization"))
        {
            var autoNumber = await context.AssetRepository.GetTotalAssetsForTypeAndOrganization(asset.AssetTypeId, asset.OrganizationId.GetValueOrDefault()) + 1;
            autoAssetTypeOrganization = autoNumber.ToString();
        }

        result = result.Replace("%AssetTypeCode%", assetTypeCode);
        result = result.Replace("%OrganizationCode%", organizationCode);
        result = result.Replace("%AutoAssetTypeOrganization%", autoAssetTypeOrganization);
        result = result.Replace("%yyyy%", DateTime.Now.Year.ToString(), StringComparison.OrdinalIgnoreCase);
        result = result.Replace("%mm%", DateTime.Now.Month.ToString(), StringComparison.OrdinalIgnoreCase);
        result = result.Replace("%dd%", DateTime.Now.Day.ToString(), StringComparison.OrdinalIgnoreCase);
        // The zero-padding pass works the same way as in GenerateNextNumber, so
        // %AutoAssetTypeOrganization0x3% with the value "7" becomes "007".
        var matchingPadWithZero = new Regex(@"\%([^\%]*0x[0-9]*)\%").Matches(result);
        foreach (var match in matchingPadWithZero)
        {
            var regex = new Regex(@"(0x[0-9]*)");
            var padding = regex.Matches(match?.ToString() ?? "")?.FirstOrDefault()?.ToString() ?? "";
            int number = 0;
            if (int.TryParse(padding.Replace("0x", string.Empty), out number))
            {
                if ((match?.ToString() ?? "").Replace(padding, string.Empty).Replace("%", string.Empty).Contains("AutoAssetTypeOrganization"))
                {
                    result = result.Replace(match?.ToString() ?? "", autoAssetTypeOrganization.PadLeft(number, '0'));
                }
            }
        }

        return result;
    }
}
