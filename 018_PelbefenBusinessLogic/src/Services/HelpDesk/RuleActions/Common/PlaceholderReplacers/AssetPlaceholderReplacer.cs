/*
 * Fills placeholders in help-desk rule text with the data of one asset or of a list of assets.
 * Entry points that take ids load the assets, with only the related data the text mentions, plus
 * the attribute definitions that have no system attribute code. They hand off to the entity
 * overloads, which read the configured base URL and run ReplaceText once per asset. ReplaceText
 * substitutes the asset's own fields, then delegates person, organization and structure
 * placeholders to the matching replacers, then adds links, history values and custom attributes. A
 * missing asset turns every known placeholder into an empty string rather than leaving it in the
 * text.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common.PlaceholderReplacers;

/// <summary>
/// The context passed to the primary constructor goes to the base class and is used below as
/// _context for configuration, repositories and the user language.
/// </summary>
public class AssetPlaceholderReplacer(DAOContext context) : BasePlaceholderReplacer<Asset>(context)
{
    /// <summary>
    /// Reads the base URL once for the whole list, then lets the renderer call ReplaceText for each
    /// asset on the section pattern; the index is not used, and the last callback passes the text
    /// back unchanged.
    /// </summary>
    public async Task<string> ReplaceListTeplate(string listSectionName, string prefix, string text, IEnumerable<AttributeDefinition> attributes, params IEnumerable<Asset> assets)
    {
        var baseUrl = await _context.Configuration.GetValueByKey(Pelbefen.Shared.ConfigurationKey.BaseURL);
        return await ListTemplateRenderer.RenderListTemplateAsync(text, listSectionName, [.. assets],
            (pattern, asset, index) =>
            {
                return ReplaceText(prefix, pattern, [.. attributes], asset, baseUrl);
            },
            t => Task.FromResult(t));
    }
    /// <summary>
    /// Single-asset counterpart of the list overload: fetches the base URL and runs ReplaceText on
    /// the whole text; the asset may be null, which blanks its placeholders.
    /// </summary>
    public async Task<string> Replace(string prefix, string text, IEnumerable<Pelbefen.Domain.Entities.CMDB.Attributes.AttributeDefinition> attributes, Asset asset)
    {
        var baseUrl = await _context.Configuration.GetValueByKey(Pelbefen.Shared.ConfigurationKey.BaseURL);
        var result = await ReplaceText(prefix, text, [.. attributes], asset, baseUrl);
        return result;
    }

    /// <summary>
    /// Builds the include list from the template text only, since subject and recipients are passed
    /// as empty strings here.
    /// </summary>
    public async Task<string> ReplaceListTeplate(string listSectionName, string prefix, string text, params IEnumerable<Guid> assetIds)
    {
        var dataQuery = BuildAssetGetDataQuery(text, string.Empty, string.Empty);
        var assets = await _context.AssetRepository.GetAsNoTrackingAsync([.. assetIds], dataQuery);
        // Only attribute definitions without a SystemAttributeCode are kept, so system attributes
        // are never offered to ReplaceAttributes.
        var attributes = (await _context.AttributeDefinitionDAORepository.GetAllAsNoTrackingAsync(1, 1, new DataQuery())).Data.Where(x => !x.SystemAttributeCode.HasValue).ToList();

        return await ReplaceListTeplate(listSectionName, prefix, text, attributes, assets.Data);
    }

    /// <summary>
    /// With no id the asset stays null, and every placeholder for it is replaced by an empty string
    /// instead of being left in place.
    /// </summary>
    public override async Task<string> Replace(string prefix, string text, Guid? itemId)
    {
        var dataQuery = BuildAssetGetDataQuery(text, string.Empty, string.Empty);

        Asset? item = null;
        if (itemId.HasValue)
        {
            var items = await _context.AssetRepository.GetAsNoTrackingAsync(new List<Guid> { itemId.Value }, dataQuery);
            // At most one asset is requested; if the id matches none, FirstOrDefault gives null
            // and the result is the same as having no id.
            item = items.Data.FirstOrDefault();
        }
        var attributes = (await _context.AttributeDefinitionDAORepository.GetAllAsNoTrackingAsync(1, 1, new DataQuery())).Data.Where(x => !x.SystemAttributeCode.HasValue).ToList();

        return await Replace(prefix, text, attributes, item);
    }

    /// <summary>
    /// Order matters: plain fields first, then related entities through their own replacers, then
    /// link and history patterns, and custom attributes last.
    /// </summary>
    protected override async Task<string> ReplaceText(string prefix, string text, List<Pelbefen.Domain.Entities.CMDB.Attributes.AttributeDefinition> attributes, Asset? item, string baseUrl)
    {

        // The type name is looked up in the repository by AssetTypeId and is not read from the
        // loaded AssetType navigation.
        text = await text.ReplacePlaceholderIfContainsAsync(prefix + "Type}", item, (a) =>
            {
                return _context.AssetCITypesRepository.GetAssetCITypeName(a.AssetTypeId);
            });
        // An asset without a distributor organization yields an empty string and skips the
        // organization lookup.
        text = await text.ReplacePlaceholderIfContainsAsync(prefix + "DistributorOrganization}", item, (a) =>
            {
                if (!a.DistributorOrganizationId.HasValue)
                {
                    return Task.FromResult(string.Empty);
                }
                return _context.OrganizationsRepository.GetOrganizationName(a.DistributorOrganizationId.Value);
            });
        // With prefix "{Asset." this turns "{Asset.Name}" into the asset name; null values and a
        // null asset both give "".
        text = text.Replace(prefix + "Name}", item?.Name ?? "");
        text = text.Replace(prefix + "Description}", item?.Description ?? "");
        text = text.Replace(prefix + "DNSName}", item?.DNSName ?? "");
        text = text.Replace(prefix + "InventoryNo}", item?.InventoryNo ?? "");
        text = text.Replace(prefix + "FinancialInventoryNo}", item?.FinancialInventoryNo ?? "");
        text = text.Replace(prefix + "Vendor}", item?.Vendor ?? "");
        text = text.Replace(prefix + "Distributor}", item?.Distributor ?? "");
        text = text.Replace(prefix + "SerialNo}", item?.SerialNo ?? "");
        text = text.Replace(prefix + "PartNo}", item?.PartNo ?? "");
        text = text.Replace(prefix + "PurchaseInvoiceNo}", item?.PurchaseInvoiceNo ?? "");
        // Dates use the fixed "yyyy-MM-dd HH:mm" pattern as stored, with no time zone conversion,
        // unlike the two confirmation dates below.
        text = text.Replace(prefix + "PurchaseDate}", item?.PurchaseDate?.ToString("yyyy-MM-dd HH:mm") ?? "");
        // "N2" uses the current culture, so 1234.5 becomes "1,234.50" where a comma groups
        // thousands, with always two decimals.
        text = text.Replace(prefix + "PurchaseNetValue}", item?.PurchaseNetValue?.ToString("N2") ?? "");
        text = text.Replace(prefix + "PurchaseVAT}", item?.PurchaseVAT?.ToString("N2") ?? "");
        text = text.Replace(prefix + "PurchaseGrossValue}", item?.PurchaseGrossValue?.ToString("N2") ?? "");
        // AutoNumber is not nullable and is rendered as the plain number, so 1234 is rendered
        // as "1234".
        text = text.Replace(prefix + "AutoNumber}", item?.AutoNumber.ToString() ?? "");
        text = text.Replace(prefix + "IMEINo}", item?.IMEINo ?? "");
        text = text.Replace(prefix + "IMSINo}", item?.IMSINo ?? "");
        // Both the IPvFourAddress and IPv4Address spellings render the same IPv4Address value.
        text = text.Replace(prefix + "IPvFourAddress}", item?.IPv4Address ?? "");
        text = text.Replace(prefix + "IPv4Address}", item?.IPv4Address ?? "");
        text = text.Replace(prefix + "MacAddress}", item?.MacAddress ?? "");
        text = text.Replace(prefix + "Model}", item?.Model ?? "");
        text = text.Replace(prefix + "ManufactureDate}", item?.ManufactureDate?.ToString("yyyy-MM-dd HH:mm") ?? "");
        text = text.Replace(prefix + "WarrantyExpired}", item?.WarrantyExpired?.ToString("yyyy-MM-dd HH:mm") ?? "");
        text = text.Replace(prefix + "ExpiryDate}", item?.ExpiryDate?.ToString("yyyy-MM-dd HH:mm") ?? "");
        text = text.Replace(prefix + "SupportDate}", item?.SupportDate?.ToString("yyyy-MM-dd HH:mm") ?? "");
        text = text.Replace(prefix + "LastReviewDate}", item?.LastReviewDate?.ToString("yyyy-MM-dd HH:mm") ?? "");
        text = text.Replace(prefix + "NextReviewDate}", item?.NextReviewDate?.ToString("yyyy-MM-dd HH:mm") ?? "");
        text = text.Replace(prefix + "LastSeenDate}", item?.LastSeenDate?.ToString("yyyy-MM-dd HH:mm") ?? "");
        text = text.Replace(prefix + "LoanEndDate}", item?.LoanEndDate?.ToString("yyyy-MM-dd HH:mm") ?? "");
        text = text.Replace(prefix + "OperatingSystem}", item?.OperatingSystem ?? "");
        text = text.Replace(prefix + "OperatingSystemVersion}", item?.OperatingSystemVersion ?? "");
        text = text.Replace(prefix + "CpuModel}", item?.CpuModel ?? "");
        text = text.Replace(prefix + "TeamViewerId}", item?.TeamViewerId ?? "");
        text = text.Replace(prefix + "ExternalKey}", item?.ExternalKey ?? "");
        text = text.Replace(prefix + "DisplayValue}", item?.DisplayValue ?? "");
        text = text.Replace(prefix + "Color}", item?.Color ?? "");
        text = text.Replace(prefix + "CostCenter}", item?.CostCenter ?? "");
        text = text.Replace(prefix + "PhoneNumber}", item?.PhoneNumber ?? "");
        // The state is shown by its name in the current user's language; it needs AssetState with
        // its name entries loaded, which BuildAssetGetDataQuery adds when the text contains
        // "State".
        text = text.Replace(prefix + "State}", item?.AssetState?.GetName(_context.UserLanguage) ?? "");
        text = text.Replace(prefix + "LiquidatedDate}", item?.LiquidatedDate?.ToString("yyyy-MM-dd HH:mm") ?? "");
        // Only the receipt and return confirmation dates are converted with ToLocalTime before
        // formatting.
        text = text.Replace(prefix + "ReceiptConfirmationDate}", item?.ReceiptConfirmationDate?.ToLocalTime().ToString("yyyy-MM-dd HH:mm") ?? "");
        text = text.Replace(prefix + "ReturnConfirmationDate}", item?.ReturnConfirmationDate?.ToLocalTime().ToString("yyyy-MM-dd HH:mm") ?? "");
        // Id is not nullable, so a loaded asset always gives its Guid text and only a null asset
        // gives "".
        text = text.Replace(prefix + "Id}", item?.Id.ToString() ?? "");

        // Each related person is passed twice, first with a trailing dot and then without, so the
        // longer prefix is handled before the bare one.
        var personReplacer = new PersonPlaceholderReplacer(_context);

        text = await personReplacer.Replace(prefix + "UsedBy.", text, item?.UsedById);
        text = await personReplacer.Replace(prefix + "UsedBy", text, item?.UsedById);
        text = await personReplacer.Replace(prefix + "OldUsedBy.", text, item?.OldUsedById);
        text = await personReplacer.Replace(prefix + "OldUsedBy", text, item?.OldUsedById);
        text = await personReplacer.Replace(prefix + "ManagedBy.", text, item?.ManagedById);
        text = await personReplacer.Replace(prefix + "ManagedBy", text, item?.ManagedById);
        text = await personReplacer.Replace(prefix + "ReceiptConfirmationBy.", text, item?.ReceiptConfirmationById);
        text = await personReplacer.Replace(prefix + "ReceiptConfirmationBy", text, item?.ReceiptConfirmationById);
        text = await personReplacer.Replace(prefix + "ReturnConfirmationBy.", text, item?.ReturnConfirmationById);
        text = await personReplacer.Replace(prefix + "ReturnConfirmationBy", text, item?.ReturnConfirmationById);
        text = await personReplacer.Replace(prefix + "LiquidatedBy.", text, item?.LiquidatedById);
        text = await personReplacer.Replace(prefix + "LiquidatedBy", text, item?.LiquidatedById);

        var organizationalStructurePlaceholderReplacer = new OrganizationalStructurePlaceholderReplacer(_context);

        text = await organizationalStructurePlaceholderReplacer.Replace(prefix + "OrganizationalStructure.", text, item?.OrganizationalStructureId);
        text = await organizationalStructurePlaceholderReplacer.Replace(prefix + "OrganizationalStructure", text, item?.OrganizationalStructureId);

        var locationStructurePlaceholderReplacer = new LocationStructurePlaceholderReplacer(_context);

        text = await locationStructurePlaceholderReplacer.Replace(prefix + "LocationStructure.", text, item?.LocationStructureId);
        text = await locationStructurePlaceholderReplacer.Replace(prefix + "LocationStructure", text, item?.LocationStructureId);

        var organizationPlaceholderReplacer = new OrganizationPlaceholderReplacer(_context);

        text = await organizationPlaceholderReplacer.Replace(prefix + "Organization.", text, item?.OrganizationId);
        text = await organizationPlaceholderReplacer.Replace(prefix + "Organization", text, item?.OrganizationId);
        // Runs after the field replacements; a null asset still produces a URL, with an empty id
        // value.
        text = ReplaceAssetLink(prefix, text, item?.Id, baseUrl);
        text = await ReplaceAssetHistory(prefix, text, item?.Id);
        // ReplaceAttributes is told it is rendering a list template only when the prefix is
        // exactly "{Asset".
        var isListTemplate = prefix == "{Asset";
        text = await ReplaceAttributes(text, prefix, attributes, item?.AttributeValues, isListTemplate);
        return text;
    }
    /// <summary>
    /// Turns the link placeholder followed by a caption into an HTML anchor and the Url placeholder
    /// into the bare address; null or empty text returns an empty string.
    /// </summary>
    private string ReplaceAssetLink(string prefix, string text, Guid? assetId, string baseUrl)
    {
        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }
        string result = text;

        // Handle {Asset.Link}
        string url = $"{baseUrl}Assets/Details?id={assetId}";

        string pattern = $"{prefix}Url}}";

        // Matches the link placeholder directly followed by ".{caption}", where the caption holds
        // no braces; "{Asset.Link}.{Open}" becomes an anchor with the text Open that opens in a
        // new tab.
        string captchaPattern = System.Text.RegularExpressions.Regex.Escape(prefix + "Link}") + @"\.\{([^{}]*)\}";

        System.Text.RegularExpressions.Regex captchaRegex = new(captchaPattern);

        result = captchaRegex.Replace(result, match =>
        {
            var captchaName = match.Groups[1].Value;
            var linkHtml = $"<a target='_blank' href='{url}'>{captchaName}</a>";
            return linkHtml;
        });

        // Done after the anchors, so any Url placeholder left in the text becomes the plain
        // address.
        result = result.Replace(pattern, url);


        return result;
    }

    /// <summary>
    /// Replaces history placeholders with the old or new value text of the attribute most recently
    /// changed on the asset; null or empty text returns an empty string.
    /// </summary>
    private async Task<string> ReplaceAssetHistory(string prefix, string text, Guid? assetId)
    {
        if (string.IsNullOrEmpty(text))
        {

            return string.Empty;
        }
        string result = text;

        // Handle {Asset.History.LastAdded.<Attribute>.OldValueText} and {Asset.History.LastAdded.<Attribute>.NewValueText}
        string templatePattern = @$"{System.Text.RegularExpressions.Regex.Escape(prefix + "History.LastAdded.")}([a-zA-Z]*)\.(OldValueText|NewValueText)}}";

        var prefixRegex = new System.Text.RegularExpressions.Regex(templatePattern, System.Text.RegularExpressions.RegexOptions.Compiled);
        var matches = prefixRegex.Matches(result).Cast<System.Text.RegularExpressions.Match>().ToList();

        // Returns early so text without history placeholders causes no repository calls.
        if (!matches.Any()) return result;

        foreach (var match in matches)
        {
            var attributeName = match.Groups[1].Value;
            var oldNewValueTemplatePart = match.Groups[2].Value;

            string newOldValue;
            // Without an asset id the placeholder is removed rather than queried.
            if (!assetId.HasValue)
            {
                newOldValue = string.Empty;
            }
            else if (oldNewValueTemplatePart == "OldValueText")
            {
                newOldValue = await _context.AssetHistoryRepository.GetLastModifiedAttributeOldValueText(attributeName, assetId.Value);
            }
            else
            {
                newOldValue = await _context.AssetHistoryRepository.GetLastModifiedAttributeNewValueText(attributeName, assetId.Value);
            }

            // string.Replace swaps every copy of the matched placeholder, so a repeated
            // placeholder is filled on its first match and later matches query again but change
            // nothing; a null result becomes "".
            result = result.Replace(match.Value, newOldValue ?? string.Empty);
        }

        return result;
    }

    /// <summary>
    /// Collects the related data the replacers need: attribute values with their definitions
    /// always, other relations only when contents, subject or to mention them.
    /// </summary>
    internal static DataQuery BuildAssetGetDataQuery(string contents, string subject, string to)
    {
        var dataQuery = new DataQuery();
        dataQuery.AddWith(nameof(Asset.AttributeValues) + $".{nameof(AttributeValue.Attribute)}");
        // Plain substring tests on all three strings, so any occurrence of the name, inside a
        // placeholder or not, triggers the include.
        if (contents.Contains(nameof(Asset.UsedBy)) || subject.Contains(nameof(Asset.UsedBy)) || to.Contains(nameof(Asset.UsedBy)))
        {
            dataQuery.AddWith(nameof(Asset.UsedBy));
        }
        if (contents.Contains(nameof(Asset.ManagedBy)) || subject.Contains(nameof(Asset.ManagedBy)) || to.Contains(nameof(Asset.ManagedBy)))
        {
            dataQuery.AddWith(nameof(Asset.ManagedBy));
        }
        if (contents.Contains(nameof(Asset.LiquidatedBy)) || subject.Contains(nameof(Asset.LiquidatedBy)) || to.Contains(nameof(Asset.LiquidatedBy)))
        {
            dataQuery.AddWith(nameof(Asset.LiquidatedBy));
        }
        if (contents.Contains(nameof(Asset.LocationStructure)) || subject.Contains(nameof(Asset.LocationStructure)) || to.Contains(nameof(Asset.LocationStructure)))
        {
            dataQuery.AddWith(nameof(Asset.LocationStructure));
        }
        // Matches the literal "State", so any text containing the word pulls in the state name
        // entries.
        if (contents.Contains("State") || subject.Contains("State") || to.Contains("State"))
        {
            dataQuery.AddWith(nameof(Asset.AssetState) + "." + nameof(Asset.AssetState.Name) + "." + nameof(Asset.AssetState.Name.Entries));
        }
        // Any "Type" substring, for example in "{Asset.Type}", includes AssetType.
        if (contents.Contains("Type") || subject.Contains("Type") || to.Contains("Type"))
        {
            dataQuery.AddWith(nameof(Asset.AssetType));
        }
        if (contents.Contains(nameof(Asset.OrganizationalStructure)) || subject.Contains(nameof(Asset.OrganizationalStructure)) || to.Contains(nameof(Asset.OrganizationalStructure)))
        {
            dataQuery.AddWith(nameof(Asset.OrganizationalStructure));
        }
        if (contents.Contains(nameof(Asset.ReceiptConfirmationBy)) || subject.Contains(nameof(Asset.ReceiptConfirmationBy)) || to.Contains(nameof(Asset.ReceiptConfirmationBy)))
        {
            dataQuery.AddWith(nameof(Asset.ReceiptConfirmationBy));
        }
        if (contents.Contains(nameof(Asset.ReturnConfirmationBy)) || subject.Contains(nameof(Asset.ReturnConfirmationBy)) || to.Contains(nameof(Asset.ReturnConfirmationBy)))
        {
            dataQuery.AddWith(nameof(Asset.ReturnConfirmationBy));
        }

        return dataQuery;
    }
}
