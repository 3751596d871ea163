/*
 * Builds the trees of placeholder nodes offered to users who write notification templates for
 * issues, knowledge base posts, assets, documents, persons, configuration items and configuration
 * item relations. Each node pairs a label with the token text a template would contain, and groups
 * nest further nodes. CreateAsync fetches the user-defined attribute definitions once and sorts
 * them into three per-object lists, which the asset, location structure and document builders read
 * afterwards. Each public Get method wraps one domain's list in a single localized root group.
 * GetIssueFields also reads the cached attribute definitions on each call to add custom attribute
 * groups. ToOldFlatSelectListItemList flattens any such tree into select list items keyed by the
 * placeholder text.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.ApiClient;

namespace Pelbefen.Web.Console.Models.Core.NotificationTemplate;

/// <summary>
/// Holds the localizer and API context for the builders below, plus the custom attribute
/// definitions that CreateAsync loads before the instance is returned. Because the constructor is
/// private, CreateAsync is the only way to get an instance, so those lists are filled before any
/// builder runs. The instance keeps no other state: each builder returns a new list on every call.
/// </summary>
public sealed class AdvancedPlaceholderFields
{
    /// <summary>
    /// Supplies the localized text for the built-in labels, looked up by key; labels taken from
    /// custom attribute definitions use their LabelTranslated value instead.
    /// </summary>
    private readonly IStringLocalizer _helpDeskLocalizer;
    /// <summary>
    /// Used in CreateAsync for the user-defined attribute definitions, and again in GetIssueFields
    /// for the cached definitions that the issue tree needs on each call.
    /// </summary>
    private readonly ApiContext _apiContext;

    /// <summary>
    /// Asset attributes with no system attribute code, already ordered by translated label;
    /// AssetFields and AllAssetsFields read this list. It starts empty and is replaced in
    /// CreateAsync.
    /// </summary>
    private List<Pelbefen.Web.DTO.CMDB.AttributeDefinition.AttributeDefinitionDto> _assetCustomAttributes = new List<Pelbefen.Web.DTO.CMDB.AttributeDefinition.AttributeDefinitionDto>();
    /// <summary>
    /// Location structure attributes read by LocationStructureFields. Unlike the asset list, this
    /// one keeps definitions that carry a system attribute code.
    /// </summary>
    private List<Pelbefen.Web.DTO.CMDB.AttributeDefinition.AttributeDefinitionDto> _locationStructureCustomAttributes = new List<Pelbefen.Web.DTO.CMDB.AttributeDefinition.AttributeDefinitionDto>();
    /// <summary>
    /// Document attributes read by AllDocumentManagementFields, filtered only by business object,
    /// like the location structure list.
    /// </summary>
    private List<Pelbefen.Web.DTO.CMDB.AttributeDefinition.AttributeDefinitionDto> _documentCustomAttributes = new List<Pelbefen.Web.DTO.CMDB.AttributeDefinition.AttributeDefinitionDto>();

    /// <summary>
    /// Only stores the dependencies. Loading the attribute lists needs an await, which a
    /// constructor can't do, so that work is done in CreateAsync.
    /// </summary>
    private AdvancedPlaceholderFields(IStringLocalizer helpDeskLocalizer, ApiContext apiContext)
    {
        _helpDeskLocalizer = helpDeskLocalizer;
        _apiContext = apiContext;
    }

    /// <summary>
    /// Fetches the user-defined attribute definitions once and hands back an instance whose three
    /// attribute lists are filled, so the sync builders never call the API for them. An exception
    /// from the API call propagates to the caller and no instance is returned.
    /// </summary>
    public static async Task<AdvancedPlaceholderFields> CreateAsync(IStringLocalizer helpDeskLocalizer, ApiContext apiContext)
    {
        var instance = new AdvancedPlaceholderFields(helpDeskLocalizer, apiContext);

        // OrderBy is deferred, so the sort runs again inside each of the three ToList calls below,
        // and each list comes out in translated-label order. OrderBy is stable, so equal labels
        // keep the order the API returned them in.
        var attributes = (await apiContext.AttributeDefinitions.GetAllUserDefinedAsync())
            .OrderBy(x => x.LabelTranslated);

        // Only asset attributes are filtered on a null SystemAttributeCode, so a system-coded
        // asset attribute never shows up in either asset custom group.
        instance._assetCustomAttributes = attributes
            .Where(x => x.SystemAttributeCode == null && x.BusinessObject == Pelbefen.Shared.Common.BusinessObjectType.Asset)
            .ToList();

        // Takes every location structure attribute, whatever its system attribute code.
        instance._locationStructureCustomAttributes = attributes
            .Where(x => x.BusinessObject == Pelbefen.Shared.Common.BusinessObjectType.LocationStructure)
            .ToList();

        // Takes every document attribute, whatever its system attribute code.
        instance._documentCustomAttributes = attributes
            .Where(x => x.BusinessObject == Pelbefen.Shared.Common.BusinessObjectType.Document)
            .ToList();

        return instance;
    }

    /// <summary>
    /// Builds the issue tree from the fixed issue fields, then a "custom placeholders" group taken
    /// from the cached attribute definitions, then the email diagnostic group when templateType is
    /// Email. The result is always a single root group labelled with the "Issue" key. When
    /// templateType is null (the default) or any other type, no diagnostic group is added.
    /// </summary>
    public async Task<IEnumerable<PlaceholderNodeVM>> GetIssueFields(Pelbefen.Shared.NotificationTemplateType? templateType = null)
    {
        // AllIssueFields returns a new list each time, so the Add calls below change only this
        // call's tree.
        var issueFields = AllIssueFields();
        // Read on each call, unlike the lists that CreateAsync loaded once, so issue attributes
        // come from the cached source rather than from the instance's own data.
        var customAttributes = await _apiContext.CachedAttributeDefinitions.GetAllAsync();

        // Starts empty and is added to the issue fields whether or not any of the three subgroups
        // below turn out to exist, so it can end up with no items.
        var customPlaceholders = PlaceholderNodeVM.Group(_helpDeskLocalizer["CustomPlaceholders"], new List<PlaceholderNodeVM>());

        // Plain custom attributes are those with no system attribute code that are visible outside
        // the form; each becomes one entry whose token is the attribute name in braces, for
        // example an attribute named Cost gives "{Cost}". The list is sorted by translated label,
        // so entries come out in that order.
        var custAttributes = BuildGroup(
          customAttributes.Where(x => x.SystemAttributeCode is null && x.IsVisibleOutsideForm).OrderBy(x => x.LabelTranslated),
          _helpDeskLocalizer["CustomAttributes"],
          att => new[] { PlaceholderNodeVM.Entry(att.LabelTranslated, "{" + att.Name + "}") }
      );
        // BuildGroup returns null when no attribute matches, and then this subgroup is left out.
        if (custAttributes != null)
        {
            customPlaceholders.Items.Add(custAttributes);
        }

        // Attributes marked as issue configuration items each become a whole group through
        // CIFields, named by their translated label, with tokens prefixed by the attribute name.
        var groupIssueConf = BuildGroup(
            customAttributes.Where(x => x.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.IssueConfigurationItems && x.IsVisibleOutsideForm).OrderBy(x => x.LabelTranslated),
            _helpDeskLocalizer["CustomCIAttributes"],
            att => new[] { CIFields(att.LabelTranslated, att.Name) }
        );

        // Left out when no visible configuration item attribute exists.
        if (groupIssueConf != null) customPlaceholders.Items.Add(groupIssueConf);

        // Attributes marked as issue persons each become one group from PersonsFields, whose
        // tokens are prefixed by the attribute name, with the last assigned, flat list and list
        // template subgroups.
        var groupIssuePerson = BuildGroup(
            customAttributes.Where(x => x.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.IssuePersons && x.IsVisibleOutsideForm).OrderBy(x => x.LabelTranslated),
            _helpDeskLocalizer["CustomPersonAttributes"],
            att => PersonsFields(att.LabelTranslated, att.Name)
        );

        // Left out when no visible person attribute exists.
        if (groupIssuePerson != null) customPlaceholders.Items.Add(groupIssuePerson);

        // Added after every fixed field, so the custom attribute groups appear at the end of the
        // issue tree, ahead only of the optional diagnostic group.
        issueFields.Add(customPlaceholders);

        // Only email templates get the forwarded email placeholders.
        if (templateType == Pelbefen.Shared.NotificationTemplateType.Email)
        {
            var diagnosticFields = PlaceholderNodeVM.Group(
                _helpDeskLocalizer["Email diagnostic placeholders"], 
                EmailTemplateDiagnosticFields());
            
            issueFields.Add(diagnosticFields);
        }

        // Wrapping in one root group makes the root label the first segment of each path when the
        // tree is flattened, for example "Issue > IssueType > Name".
        return new[] { PlaceholderNodeVM.Group(_helpDeskLocalizer["Issue"], issueFields) };
    }

    /// <summary>
    /// Wraps the fixed knowledge base fields in one root group. It needs no API data, so it is
    /// synchronous.
    /// </summary>
    public IEnumerable<PlaceholderNodeVM> GetKnowledgeBaseFields()
    {
        var knowledgeBaseFields = AllKnowledgeBaseFields();
        return new[] { PlaceholderNodeVM.Group(_helpDeskLocalizer["Knowledge base"], knowledgeBaseFields) };
    }

    /// <summary>
    /// Wraps the asset fields in one root group. They depend on the asset attribute list that
    /// CreateAsync loaded, but no further call is made.
    /// </summary>
    public IEnumerable<PlaceholderNodeVM> GetAssetFields()
    {
        var assetFields = AllAssetsFields();
        return new[] { PlaceholderNodeVM.Group(_helpDeskLocalizer["Asset"], assetFields) };
    }

    /// <summary>
    /// Marked async but awaits nothing, so the returned task is already complete when the method
    /// returns. The document fields use the document attribute list that CreateAsync loaded.
    /// </summary>
    public async Task<IEnumerable<PlaceholderNodeVM>> GetDocumentManagementFields()
    {
        var documentManagementFields = AllDocumentManagementFields();
        return new[] { PlaceholderNodeVM.Group(_helpDeskLocalizer["Document"], documentManagementFields) };
    }

    /// <summary>
    /// Completes synchronously like the document method; the person tree comes from PersonFields
    /// with the extra entries added in AllUserManagementFields.
    /// </summary>
    public async Task<IEnumerable<PlaceholderNodeVM>> GetUserManagementFields()
    {
        var personManagementFields = AllUserManagementFields();
        return new[] { PlaceholderNodeVM.Group(_helpDeskLocalizer["Person"], personManagementFields) };
    }

    /// <summary>
    /// Completes synchronously; wraps the two configuration item fields in one root group.
    /// </summary>
    public async Task<IEnumerable<PlaceholderNodeVM>> GetCIFields()
    {
        var ciFields = AllCIFields();
        return new[] { PlaceholderNodeVM.Group(_helpDeskLocalizer["Configuration item"], ciFields) };
    }

    /// <summary>
    /// Completes synchronously; wraps the configuration item relation fields in one root group.
    /// </summary>
    public async Task<IEnumerable<PlaceholderNodeVM>> GetCIRelationFields()
    {
        var ciRelationFields = AllCIRelationFields();
        return new[] { PlaceholderNodeVM.Group(_helpDeskLocalizer["Configuration item relation"], ciRelationFields) };
    }

    /// <summary>
    /// Turns attribute definitions into one labelled group, or null when there are none. Callers
    /// use the null to leave the group out instead of adding an empty one. An empty group would
    /// have no items, and FlattenLeaves would then list it as a leaf. The map may return several
    /// nodes for one attribute, and they are all appended in order.
    /// </summary>
    private PlaceholderNodeVM BuildGroup(
            IEnumerable<Pelbefen.Web.DTO.CMDB.AttributeDefinition.AttributeDefinitionDto> attributes,
            string groupLabel,
            Func<Pelbefen.Web.DTO.CMDB.AttributeDefinition.AttributeDefinitionDto, IEnumerable<PlaceholderNodeVM>> map)
    {
        // Materializing once stops the filter and sort from running twice, once for the Any check
        // and again for the loop.
        var list = attributes.ToList();
        // Returns null instead of an empty group, and each caller checks for that null before
        // adding.
        if (!list.Any()) return null;

        var group = PlaceholderNodeVM.Group(groupLabel, new List<PlaceholderNodeVM>());
        // AddRange keeps the sequence from map in order, so PersonsFields' one-element list adds
        // one group, and CIFields wrapped in an array does the same.
        foreach (var att in list) group.Items.AddRange(map(att));
        return group;
    }

    /// <summary>
    /// Walks the tree depth-first and yields each node that has no items, together with the path of
    /// labels that leads to it. Parent and child labels are joined by " &gt; ". skipCurrentLevel
    /// only affects the level it is passed to, because the recursive call always leaves it at
    /// false. With it set, the top labels are dropped: Group "Issue" &gt; Group "IssueType" &gt;
    /// Entry "Name" gives "IssueType &gt; Name" instead of "Issue &gt; IssueType &gt; Name". Being
    /// an iterator, the walk runs only as results are enumerated.
    /// </summary>
    static IEnumerable<(PlaceholderNodeVM node, string path)> FlattenLeaves(
    IEnumerable<PlaceholderNodeVM> nodes,
    string parentPath = "",
    bool skipCurrentLevel = false)
    {
        foreach (var node in nodes)
        {
            // With skipCurrentLevel the node adds nothing to the path. Otherwise a top-level node
            // starts the path with its own label, and a deeper node appends " > " and its label;
            // so a top-level leaf flattened with skipCurrentLevel set gets an empty path.
            var currentPath = skipCurrentLevel ? parentPath : string.IsNullOrEmpty(parentPath) ? node.Label : $"{parentPath} > {node.Label}";

            // Any node with an empty Items list counts as a leaf, group or entry alike, and is
            // yielded with its own Placeholder.
            if (node.Items.Count == 0)
            {
                yield return (node, currentPath);
            }
            else
            {
                // Recursion passes the path built so far, so each level adds one segment; the tree
                // depth is bounded by the depth arguments used when building it.
                foreach (var (child, childPath) in FlattenLeaves(node.Items, currentPath))
                    yield return (child, childPath);
            }
        }
    }

    /// <summary>
    /// Produces select list items whose text is the full label path, root included, and whose value
    /// is the leaf's placeholder. Every leaf of every root becomes one item, in depth-first order;
    /// the result is an empty list when no leaves exist.
    /// </summary>
    public static List<SelectListItem> ToOldFlatSelectListItemList(IEnumerable<PlaceholderNodeVM> nodes)
    {
        // Passing false keeps the root label as the first path segment, for example "Asset > Base
        // attributes > Name" for the asset tree.
        return FlattenLeaves(nodes, skipCurrentLevel: false)
            .Select(x => new SelectListItem(x.path, x.node.Placeholder))
            .ToList();
    }

    #region Placeholders

    /// <summary>
    /// Lists the fields of one person under the given token prefix, then optionally nests a
    /// location structure group and a manager group. locationDepth controls the location group: 0
    /// leaves it out, 1 adds it without a ManagedBy person, 2 adds it with one. managerDepth 0
    /// leaves out the manager group, while 1 adds a manager with neither location nor manager of
    /// its own. Each nested call either lowers a depth or passes 0, so the recursion always stops.
    /// Example: PersonFields("IssueAuthor", 2, 1) yields
    /// IssueAuthor.LocationStructure.ManagedBy.Manager as its deepest group.
    /// </summary>
    private List<PlaceholderNodeVM> PersonFields(string prefix, int locationDepth = 1, int managerDepth = 1)
    {
        var fields = new List<PlaceholderNodeVM>
        {
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["Id"],                "{" + prefix + ".Id}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["Name"],                "{" + prefix + ".Name}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["Person name"],                "{" + prefix + ".FullName}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["DisplayValue"],                "{" + prefix + ".DisplayValue}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["UserLogin"],                "{" + prefix + ".UserLogin}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["UserLogins"],                "{" + prefix + ".UserLogins}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IdentificationNumber"],"{" + prefix + ".IdentificationNumber}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["OrganizationalStructures"], "{" + prefix + ".OrganizationalStructures}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IsVIP"],                "{" + prefix + ".IsVIP.Text}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["JobTitle"],                "{" + prefix + ".JobTitle}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["Department"],                "{" + prefix + ".Department}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["Company"],                "{" + prefix + ".Company}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["Phone"],                "{" + prefix + ".Phone}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["EmailAddress"],                "{" + prefix + ".EmailAddress}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["Organizations"],                "{" + prefix + ".Organizations}"),
        };

        // locationDepth minus one becomes LocationStructureFields' managedByDepth, so only a
        // starting locationDepth of 2 or more gives the location a ManagedBy person.
        if (locationDepth > 0) fields.Add(PlaceholderNodeVM.Group(_helpDeskLocalizer["LocationStructure"],                 LocationStructureFields(prefix + ".LocationStructure", locationDepth - 1)));
        // The manager is built with locationDepth 0 and managerDepth lowered by one, so with the
        // usual argument 1 the manager gets only the flat person fields, for example
        // {IssueReporter.Manager.EmailAddress}.
        if (managerDepth > 0) fields.Add(PlaceholderNodeVM.Group(_helpDeskLocalizer["Manager"],                 PersonFields(prefix + ".Manager", 0, managerDepth - 1)));
        return fields;
    }

    /// <summary>
    /// Placeholders for a collection of persons rendered as one joined value rather than one
    /// person. The two "SeparatedBy" tokens carry ", " as the separator inside the token itself,
    /// while their labels show a "[Separator]" marker where that text sits. Example: prefix
    /// "IssueObservers.All" gives "{IssueObservers.All.EmailAddressesSeparatedBy:', '}".
    /// </summary>
    private List<PlaceholderNodeVM> PersonFlatListFields(string prefix) => new List<PlaceholderNodeVM> {
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["Name"], "{" + prefix + ".Name}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["DisplayValueSeparatedByComma"], "{" + prefix + ".DisplayValueSeparatedByComma}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["IdentificationNumbersSeparatedByComma"], "{" + prefix + ".IdentificationNumbersSeparatedByComma}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["UserLoginsSeparatedByComma"], "{" + prefix + ".UserLoginsSeparatedByComma}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["EmailAddressesSeparatedBy:'[Separator]'"], "{" + prefix + ".EmailAddressesSeparatedBy:', '}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["IdsSeparatedBy:'[Separator]'"], "{" + prefix + ".IdsSeparatedBy:', '}")
    };

    /// <summary>
    /// The two organization fields under the given prefix, for example
    /// {IssueReporterOrganization.Description}.
    /// </summary>
    private List<PlaceholderNodeVM> OrganizationFields(string prefix) => new()
        {
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["Name"], "{" + prefix + ".Name}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["Description"],    "{" + prefix + ".Description}"),
        };

    /// <summary>
    /// Fields of an organizational structure under the given prefix. The label keys are the
    /// IssueReporterOrganizationalStructure ones whatever the prefix is, so an asset's structure
    /// shows those same labels. The hierarchy-level token is filled with level 1, and its label
    /// shows a "[Level]" marker in that spot. The ManagedBy person gets depths 1 and 1, so it has a
    /// location without a ManagedBy and a plain manager.
    /// </summary>
    private List<PlaceholderNodeVM> OrganizationalUnitFields(string prefix) => new()
        {
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueReporterOrganizationalStructure.Name"], "{" + prefix + ".Name}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueReporterOrganizationalStructure.Description"],    "{" + prefix + ".Description}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueReporterOrganizationalStructure.ManagedByUserGroup.Name"],       "{" + prefix + ".ManagedByUserGroup.Name}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueReporterOrganizationalStructure.RelatedUserGroups.All.Name"],     "{" + prefix + ".RelatedUserGroups.All.Name}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueReporterOrganizationalStructure.IdentificationNumber.LookingUpHierarchically"],       "{" + prefix + ".IdentificationNumber.LookingUpHierarchically}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueReporterOrganizationalStructure.IdentificationNumber.HierarchyLevel:[Level]"],       "{" + prefix + ".IdentificationNumber.HierarchyLevel:1}"),
            PlaceholderNodeVM.Group(_helpDeskLocalizer["IssueReporterOrganizationalStructure.ManagedBy.Name"],      PersonFields(prefix + ".ManagedBy", 1, 1)),
        };

    /// <summary>
    /// Fields of a location structure under the given prefix, plus the location structure custom
    /// attributes, and a ManagedBy person when managedByDepth is above zero. Custom attribute
    /// tokens include the prefix: with prefix "Asset.LocationStructure" and an attribute named
    /// Floor, the interpolated string yields "{Asset.LocationStructure.Floor}", since each doubled
    /// brace stands for one literal brace.
    /// </summary>
    private List<PlaceholderNodeVM> LocationStructureFields(string prefix, int managedByDepth = 1)
    {
        // Built from the location structure list that CreateAsync loaded; null when that list is
        // empty.
        var customs = BuildGroup(
            _locationStructureCustomAttributes,
            _helpDeskLocalizer["CustomAttributes"],
            att => new[] { PlaceholderNodeVM.Entry(att.LabelTranslated, $"{{{prefix}.{att.Name}}}") }
        );

        var fields = new List<PlaceholderNodeVM>
        {
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["Name"],            "{"+prefix+".Name}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["FullPathName"],    "{"+prefix+".FullPathName}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["Description"],     "{"+prefix+".Description}"),
        };
        // The ManagedBy person is built with locationDepth 0 and managerDepth 1 whatever
        // managedByDepth was, so it has no location of its own, which stops a location inside a
        // person inside a location from nesting further.
        if (managedByDepth > 0) fields.Add(PlaceholderNodeVM.Group(_helpDeskLocalizer["ManagedBy"], PersonFields(prefix + ".ManagedBy", 0, 1)));
        // Custom attributes go after the fixed fields and the ManagedBy group.
        if (customs != null) fields.Add(customs);
        return fields;
    }

    /// <summary>
    /// All fields of one asset under the given prefix, used both for the asset tree ("Asset") and
    /// for the issue's last assigned asset ("IssueAssets.LastAssigned"). The person groups for
    /// users, confirmers and liquidator each get depths 1 and 1. The location group gets
    /// managedByDepth 1, so it has a ManagedBy person. The "[AttributeName]" entry is emitted as
    /// that literal text after the prefix.
    /// </summary>
    private List<PlaceholderNodeVM> AssetFields(string prefix)
    {
        // Asset custom attribute tokens carry the prefix, for example
        // "{IssueAssets.LastAssigned.Cost}" for an attribute named Cost; the top-level asset tree
        // adds a second copy without the prefix.
        var customAttributes = BuildGroup(_assetCustomAttributes, _helpDeskLocalizer["CustomAttributes"],
            att => new[] { PlaceholderNodeVM.Entry(att.LabelTranslated, $"{{{prefix}.{att.Name}}}") });

        var list = new List<PlaceholderNodeVM>
        {
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["Id"],                                    "{"+prefix+".Id}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["Name"],                                    "{"+prefix+".Name}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["Description"],                      "{" + prefix + ".Description}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["Type"],                             "{" + prefix + ".Type}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["DistributorOrganization"],          "{" + prefix + ".DistributorOrganization}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["DNSName"],                          "{" + prefix + ".DNSName}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["InventoryNo"],                      "{" + prefix + ".InventoryNo}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["FinancialInventoryNo"],             "{" + prefix + ".FinancialInventoryNo}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["Vendor"],                           "{" + prefix + ".Vendor}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["Distributor"],                      "{" + prefix + ".Distributor}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["SerialNo"],                         "{" + prefix + ".SerialNo}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["PartNo"],                           "{" + prefix + ".PartNo}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["PurchaseInvoiceNo"],                "{" + prefix + ".PurchaseInvoiceNo}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["PurchaseDate"],                     "{" + prefix + ".PurchaseDate}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["PurchaseNetValue"],                 "{" + prefix + ".PurchaseNetValue}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["PurchaseVAT"],                      "{" + prefix + ".PurchaseVAT}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["PurchaseGrossValue"],               "{" + prefix + ".PurchaseGrossValue}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["AutoNumber"],                       "{" + prefix + ".AutoNumber}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IMEINo"],                           "{" + prefix + ".IMEINo}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IMSINo"],                           "{" + prefix + ".IMSINo}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IPvFourAddress"],                   "{" + prefix + ".IPvFourAddress}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IPv4Address"],                      "{" + prefix + ".IPv4Address}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["MacAddress"],                       "{" + prefix + ".MacAddress}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["Model"],                            "{" + prefix + ".Model}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["ManufactureDate"],                  "{" + prefix + ".ManufactureDate}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["WarrantyExpired"],                  "{" + prefix + ".WarrantyExpired}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["ExpiryDate"],                       "{" + prefix + ".ExpiryDate}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["SupportDate"],                      "{" + prefix + ".SupportDate}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["LastReviewDate"],                   "{" + prefix + ".LastReviewDate}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["NextReviewDate"],                   "{" + prefix + ".NextReviewDate}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["LastSeenDate"],                     "{" + prefix + ".LastSeenDate}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["LoanEndDate"],                      "{" + prefix + ".LoanEndDate}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["OperatingSystem"],                  "{" + prefix + ".OperatingSystem}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["OperatingSystemVersion"],           "{" + prefix + ".OperatingSystemVersion}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["CpuModel"],                         "{" + prefix + ".CpuModel}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["TeamViewerId"],                     "{" + prefix + ".TeamViewerId}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["ExternalKey"],                      "{" + prefix + ".ExternalKey}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["DisplayValue"],                      "{" + prefix + ".DisplayValue}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["Color"],                            "{" + prefix + ".Color}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["CostCenter"],                       "{" + prefix + ".CostCenter}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["PhoneNumber"],                      "{" + prefix + ".PhoneNumber}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["State"],                            "{" + prefix + ".State}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["LiquidatedDate"],                   "{" + prefix + ".LiquidatedDate}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["ReceiptConfirmationDate"],          "{" + prefix + ".ReceiptConfirmationDate}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["ReturnConfirmationDate"],           "{" + prefix + ".ReturnConfirmationDate}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueAssets.LastAssigned.[AttributeName]"], "{" + prefix + ".[AttributeName]}"),
            PlaceholderNodeVM.Group(_helpDeskLocalizer["UsedBy"],                           PersonFields(prefix + ".UsedBy",             1, 1)),
            PlaceholderNodeVM.Group(_helpDeskLocalizer["OldUsedBy"],                        PersonFields(prefix + ".OldUsedBy",          1, 1)),
            PlaceholderNodeVM.Group(_helpDeskLocalizer["ManagedBy"],                        PersonFields(prefix + ".ManagedBy",          1, 1)),
            PlaceholderNodeVM.Group(_helpDeskLocalizer["ReceiptConfirmationBy"],            PersonFields(prefix + ".ReceiptConfirmationBy", 1, 1)),
            PlaceholderNodeVM.Group(_helpDeskLocalizer["ReturnConfirmationBy"],             PersonFields(prefix + ".ReturnConfirmationBy",  1, 1)),
            PlaceholderNodeVM.Group(_helpDeskLocalizer["LiquidatedBy"],                     PersonFields(prefix + ".LiquidatedBy",          1, 1)),
            PlaceholderNodeVM.Group(_helpDeskLocalizer["OrganizationalStructure"],          OrganizationalUnitFields(prefix + ".OrganizationalStructure")),
            PlaceholderNodeVM.Group(_helpDeskLocalizer["LocationStructure"],                LocationStructureFields(prefix + ".LocationStructure", 1)),
            PlaceholderNodeVM.Group(_helpDeskLocalizer["Organization"],                     OrganizationFields(prefix + ".Organization")),
        };

        // The custom attribute group, when there is one, comes after every fixed field and group.
        if (customAttributes != null) list.Add(customAttributes);
        return list;
    }

    /// <summary>
    /// One group for a configuration item attribute, labelled with the given text, whose tokens
    /// start with the given attribute name. The "ListTemplate" entry uses an interpolated string
    /// whose second $ is literal, so "AllIssueConfigurationItems" gives
    /// "$AllIssueConfigurationItems.All.Begin&lt;br/&gt;&lt;br/&gt;$AllIssueConfigurationItems.All.End".
    /// The entries meant for use inside that template always use the IssueConfigurationItem prefix,
    /// whatever attribute name is passed in.
    /// </summary>
    private PlaceholderNodeVM CIFields(string ciAttributeLabel, string ciAttributeNamePrefix) => PlaceholderNodeVM.Group(
        ciAttributeLabel,
        new List<PlaceholderNodeVM> {
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["LastAssigned.Name"], $"{{{ciAttributeNamePrefix}.LastAssigned.Name}}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["LastAssigned.DisplayValue"], $"{{{ciAttributeNamePrefix}.LastAssigned.DisplayValue}}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["FlatList.Name"], $"{{{ciAttributeNamePrefix}.All.Name}}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["FlatList.DisplayValue"], $"{{{ciAttributeNamePrefix}.All.DisplayValue}}"),
        PlaceholderNodeVM.Group(_helpDeskLocalizer["List"], new List<PlaceholderNodeVM>
        {
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["ListTemplate"], $"${ciAttributeNamePrefix}.All.Begin<br/><br/>${ciAttributeNamePrefix}.All.End"),
            PlaceholderNodeVM.Group(_helpDeskLocalizer["ListDataInsideListTemplate"], new List<PlaceholderNodeVM>
            {
                PlaceholderNodeVM.Entry(_helpDeskLocalizer["Name"], "{IssueConfigurationItem.Name}" ),
                PlaceholderNodeVM.Entry(_helpDeskLocalizer["DisplayValue"], "{IssueConfigurationItem.DisplayValue}" ),
                PlaceholderNodeVM.Entry(_helpDeskLocalizer["RelationAttributeValues"], "{IssueConfigurationItem.RelationAttributeValues}" )
            })

        })
    });

    /// <summary>
    /// Returns a one-element list, not a single node, so it fits BuildGroup's map signature
    /// directly, unlike CIFields, which GetIssueFields wraps in an array. Inside the group: the
    /// last assigned person with depths 1 and 1, the flat list tokens under the ".All" prefix, and
    /// a list template block. The person fields for use inside the template take the bare attribute
    /// name as their prefix, without ".All" or ".LastAssigned".
    /// </summary>
    private List<PlaceholderNodeVM> PersonsFields(string ciAttributeLabel, string ciAttributeNamePrefix) => 
        new()
        {
            PlaceholderNodeVM.Group(
                ciAttributeLabel,
                new List<PlaceholderNodeVM> {
                    PlaceholderNodeVM.Group(_helpDeskLocalizer["LastAssigned"], PersonFields(ciAttributeNamePrefix + ".LastAssigned", 1, 1)),
                    PlaceholderNodeVM.Group(_helpDeskLocalizer["FlatList"], PersonFlatListFields(ciAttributeNamePrefix + ".All")),
                    PlaceholderNodeVM.Group(_helpDeskLocalizer["List"], new List<PlaceholderNodeVM>
                {
                    PlaceholderNodeVM.Entry(_helpDeskLocalizer["ListTemplate"], $"${ciAttributeNamePrefix}.All.Begin<br/><br/>${ciAttributeNamePrefix}.All.End"),
                    PlaceholderNodeVM.Group(_helpDeskLocalizer["ListDataInsideListTemplate"], PersonFields(ciAttributeNamePrefix, 1, 1))
                })
                }
            )
        };

    /// <summary>
    /// The fixed issue fields, in the order they are shown. Several entries join two tokens with a
    /// dot, such as "{IssueLink}.{IssueUrl}", and list entries wrap a Begin and End marker pair
    /// around the row content. The author gets locationDepth 2, so their location has a ManagedBy
    /// person; the reporter group nests a person group with the same label key next to the
    /// reporter's address and structure fields. The last group comes from CIFields for all issue
    /// configuration items. Each call builds a new list, which GetIssueFields then extends.
    /// </summary>
    private List<PlaceholderNodeVM> AllIssueFields() => new List<PlaceholderNodeVM>
    {
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["Id"],                    "{IssueId}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["External key"],        "{IssueExternalKey}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["Issues list"],         "$Issues.Begin<br/>$Issues.End"),
        PlaceholderNodeVM.Group(_helpDeskLocalizer["IssueLink"], new()
        {
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueUrl"],        "{IssueLink}.{IssueUrl}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueUrlPlain"],        "{IssueUrl}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueNumber"],     "{IssueLink}.{IssueNumber}" ),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueSubject"],    "{IssueLink}.{IssueSubject}"),
        }),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueQuestionnaireLinkWithNumber"],     "{IssueQuestionnaireLink}.{IssueNumber}" ),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueQuestionnaireLink"],        "{IssueQuestionnaireUrl}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueWorkflowFormLinkWithNumber"],     "{IssueWorkflowFormLink}.{IssueNumber}" ),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueWorkflowFormLink"],        "{IssueWorkflowFormUrl}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueResumeActionLinkWithNumber"],     "{IssueResumeActionLink}.{IssueNumber}" ),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueResumeActionLink"],        "{IssueResumeActionUrl}"),
        PlaceholderNodeVM.Group(_helpDeskLocalizer["RelatedIssue"], new()
        {
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["ParentIssues.FirstAssigned"],        "{ParentIssues.FirstAssigned}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["ParentIssues.LastAssigned"],        "{ParentIssues.LastAssigned}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["ChildIssues.FirstAssigned"],     "{ChildIssues.FirstAssigned}" ),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["ChildIssues.LastAssigned"],    "{ChildIssues.LastAssigned}"),
        }),
        PlaceholderNodeVM.Group(_helpDeskLocalizer["IssueType"],            new()
        {
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["Id"],        "{IssueType.Id}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["Name"],      "{IssueType.Name}"),
        }),
        PlaceholderNodeVM.Group(_helpDeskLocalizer["IssueCategory"],        new()
        {
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["Id"],        "{IssueCategory.Id}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["Name"],      "{IssueCategory.Name}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["FullPathName"], "{IssueCategory.FullPathName}"),
        }),
        PlaceholderNodeVM.Group(_helpDeskLocalizer["IssueStatus"],          new()
        {
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["Id"],        "{IssueStatus.Id}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["Name"],      "{IssueStatus.Name}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["ExternalKey"], "{IssueStatus.ExternalKey}"),
        }),
        PlaceholderNodeVM.Group(_helpDeskLocalizer["IssuePriority"],        new()
        {
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["Id"],        "{IssuePriority.Id}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["Name"],      "{IssuePriority.Name}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["ExternalKey"], "{IssuePriority.ExternalKey}"),
        }),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueUrgency.Name"],     "{IssueUrgency.Name}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueImpact.Name"],      "{IssueImpact.Name}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueNumber"],           "{IssueNumber}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueSubject"],          "{IssueSubject}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueDescription"],      "{IssueDescription}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueDescriptionPlainText"],      "{IssueDescriptionPlainText}"),
        PlaceholderNodeVM.Group(_helpDeskLocalizer["IssueAuthor.Name"],      PersonFields("IssueAuthor", 2, 1)),
        PlaceholderNodeVM.Group(_helpDeskLocalizer["IssueReporter.Name"],  new() {
            PlaceholderNodeVM.Group(_helpDeskLocalizer["IssueReporter.Name"],      PersonFields("IssueReporter", 2, 1)),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueReporterLocation"],      "{IssueReporterLocation}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueReporterDepartment"], "{IssueReporterDepartment}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueReporterAddressCity"], "{IssueReporterAddressCity}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueReporterAddressStreet"], "{IssueReporterAddressStreet}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueReporterAddressZipCode"], "{IssueReporterAddressZipCode}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueReporterAddressProvince"], "{IssueReporterAddressProvince}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueReporterAddressCountry"], "{IssueReporterAddressCountry}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueReporterCostCenter"], "{IssueReporterCostCenter}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueReporterEmail"], "{IssueReporterEmail}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueReporterPhone"], "{IssueReporterPhone}"),
            PlaceholderNodeVM.Group(_helpDeskLocalizer["IssueReporterOrganizationalStructure.Name"],      OrganizationalUnitFields("IssueReporterOrganizationalStructure")),
            PlaceholderNodeVM.Group(_helpDeskLocalizer["IssueReporterOrganization.Name"],      OrganizationFields("IssueReporterOrganization")),
        }),
        PlaceholderNodeVM.Group(_helpDeskLocalizer["IssueServiceRecipient.Name"],      PersonFields("IssueServiceRecipient", 1, 1)),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueResuming.Name"],    "{IssueResuming.Name}"),
        PlaceholderNodeVM.Group(_helpDeskLocalizer["IssueAssigneePersons.All.Name"],       PersonFlatListFields("IssueAssigneePersons.All")),
        PlaceholderNodeVM.Group(_helpDeskLocalizer["IssueAssigneePersons.LastAssigned.Name"], PersonFields("IssueAssigneePersons.LastAssigned", 1, 1)),
        PlaceholderNodeVM.Group(_helpDeskLocalizer["IssueObservers.All.Name"],       PersonFlatListFields("IssueObservers.All")),
        PlaceholderNodeVM.Group(_helpDeskLocalizer["IssueObservers.LastAssigned.Name"], PersonFields("IssueObservers.LastAssigned", 1, 1)),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueReservationDate"], "{IssueReservationDate}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueReservationFrom"], "{IssueReservationFrom}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueReservationTo"],   "{IssueReservationTo}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueDueDate"],          "{IssueDueDate}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueCreatedDate"],      "{IssueCreatedDate}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueClosedDate"],       "{IssueClosedDate}"),
        PlaceholderNodeVM.Group(_helpDeskLocalizer["IssueComments"], new()
        {
            PlaceholderNodeVM.Group(_helpDeskLocalizer["IssueComments.LastAdded"], new()
            {
                PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueComments.LastAdded.Content"], "{IssueComments.LastAdded.Content}"),
                PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueComments.LastAdded.ContentPlainText"], "{IssueComments.LastAdded.ContentPlainText}"),
                PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueComments.LastAdded.Person.Name"], "{IssueComments.LastAdded.Person.Name}"),
                PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueComments.LastAdded.Person.Phone"], "{IssueComments.LastAdded.Person.Phone}"),
                PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueComments.LastAdded.Person.JobTitle"], "{IssueComments.LastAdded.Person.JobTitle}"),
                PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueComments.LastAdded.CreationDate"], "{IssueComments.LastAdded.CreationDate}"),
            }),
            PlaceholderNodeVM.Group(_helpDeskLocalizer["IssueComments.BeforeLastAdded"], new()
            {
                PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueComments.BeforeLastAdded.Content"], "{IssueComments.BeforeLastAdded.Content}"),
                PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueComments.BeforeLastAdded.Person.Name"], "{IssueComments.BeforeLastAdded.Person.Name}"),
                PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueComments.BeforeLastAdded.CreationDate"], "{IssueComments.BeforeLastAdded.CreationDate}"),
            }),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueComments.All"], "${<br/>IssueComments.All.CreationDate<br/>IssueComments.All.Content<br/>IssueComments.All.Person.Name<br/>}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueComments.All.Types"], "${<br/>$InternalEntry.Begin<br/>IssueComments.All.CreationDate<br/>IssueComments.All.Content<br/>IssueComments.All.Person.Name<br/>$InternalEntry.End<br/>$IssueReporter.Begin<br/>IssueComments.All.CreationDate<br/>IssueComments.All.Content<br/>IssueComments.All.Person.Name<br/>$IssueReporter.End<br/>$IssueAssigneePerson.Begin<br/>IssueComments.All.CreationDate<br/>IssueComments.All.Content<br/>IssueComments.All.Person.Name<br/>$IssueAssigneePerson.End<br/>}"),
        }),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueServiceCompanies.LastAssigned.Name"], "{IssueServiceCompanies.LastAssigned.Name}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["AssigneeGroup.Name"], "{AssigneeGroup.Name}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueObserverGroup.Name"], "{IssueObserverGroup.Name}"),
        PlaceholderNodeVM.Group(_helpDeskLocalizer["IssueSLA"], new()
        {
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueSLA.Response.DueDate"], "{IssueSLA.Response.DueDate}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueSLA.Resolution.DueDate"], "{IssueSLA.Resolution.DueDate}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueSLA.Response.RemainingTime.Min"], "{IssueSLA.Response.RemainingTime.Min}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueSLA.Resolution.RemainingTime.Min"],     "{IssueSLA.Resolution.RemainingTime.Min}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueSLA.Response.RemainingTime.H_Min"], "{IssueSLA.Response.RemainingTime.H_Min}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueSLA.Resolution.RemainingTime.H_Min"],     "{IssueSLA.Resolution.RemainingTime.H_Min}")
        }),
        PlaceholderNodeVM.Group(_helpDeskLocalizer["IssueApprovals"], new()
        {
            PlaceholderNodeVM.Group(_helpDeskLocalizer["IssueApprovals.LastDecision"], new()
            {
                PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueApprovals.LastDecision.ApprovalDate"], "{IssueApprovals.LastDecision.ApprovalDate}"),
                PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueApprovals.LastDecision.ApprovalResult"], "{IssueApprovals.LastDecision.ApprovalResult}"),
                PlaceholderNodeVM.Group(_helpDeskLocalizer["IssueApprovals.LastDecision.Person"],      PersonFields("IssueApprovals.LastDecision.Person", 1, 1)),
            }),
            PlaceholderNodeVM.Group(_helpDeskLocalizer["IssueApprovals.LastAdded"], new()
            {
                PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueApprovals.LastAdded.AnonymousApprovalUrl"], "{IssueApprovals.LastAdded.AnonymousApprovalUrl}"),
                PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueApprovals.LastAdded.AnonymousRejectUrl"], "{IssueApprovals.LastAdded.AnonymousRejectUrl}"),
                PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueApprovals.LastAdded.AnonymousApprovalWithConfirmationUrl"], "{IssueApprovals.LastAdded.AnonymousApprovalWithConfirmationUrl}"),
                PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueApprovals.LastAdded.AnonymousRejectWithConfirmationUrl"], "{IssueApprovals.LastAdded.AnonymousRejectWithConfirmationUrl}"),
                PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueApprovals.LastAdded.ApprovalFormUrl"], "{IssueApprovals.LastAdded.ApprovalFormUrl}"),
                PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueApprovals.LastAdded.RejectFormUrl"], "{IssueApprovals.LastAdded.RejectFormUrl}"),
                PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueApprovals.LastAdded.ConfigurationItems.All.Name"], "{IssueApprovals.LastAdded.ConfigurationItems.All.Name}"),
                PlaceholderNodeVM.Group(_helpDeskLocalizer["IssueApprovals.LastAdded.ApprovalBy.Name"],      PersonFields("IssueApprovals.LastAdded.ApprovalBy", 1, 1)),
                PlaceholderNodeVM.Group(_helpDeskLocalizer["IssueApprovals.LastAdded.Author.Name"],      PersonFields("IssueApprovals.LastAdded.Author", 1, 1)),
            }),
            PlaceholderNodeVM.Group(_helpDeskLocalizer["IssueApprovals.LastCanceled"], new()
            {
                PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueApprovals.LastCanceled.ConfigurationItems.All.Name"], "{IssueApprovals.LastCanceled.ConfigurationItems.All.Name}"),
            })
        }),
        PlaceholderNodeVM.Group(_helpDeskLocalizer["IssueWorkflowStageActions"], new()
        {
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueWorkflowStageActions.LastAdded.Name"], "{IssueWorkflowStageActions.LastAdded.Name}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueWorkflowStageActions.LastProcessed.ActionName"], "{IssueWorkflowStageActions.LastProcessed.ActionName}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["WorkflowStageActions.CurrentStage"], "$WorkflowStageActions.Begin<br/>{IssueWorkflowStageAction.ActionName}<br/>$WorkflowStageActions.End"),
        }),
        PlaceholderNodeVM.Group(_helpDeskLocalizer["IssueWorkLogs"], new()
        {
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueWorkLogs.LastAdded.WorkDate"], "{IssueWorkLogs.LastAdded.WorkDate}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueWorkLogs.LastAdded.WorkTime"], "{IssueWorkLogs.LastAdded.WorkTime}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueWorkLogs.LastAdded.Person.Name"], "{IssueWorkLogs.LastAdded.Person.Name}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueWorkLogs.LastAdded.WorklogType.Name"], "{IssueWorkLogs.LastAdded.WorklogType.Name}"),
        }),
        PlaceholderNodeVM.Group(_helpDeskLocalizer["IssueAssets"], new()
        {
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueAssets.List"], "$IssueAssets.Begin<br/>{IssueAsset.Name}<br/>{IssueAsset.SerialNo}<br/>$IssueAssets.End"),
            PlaceholderNodeVM.Group(_helpDeskLocalizer["IssueAssets.LastAssigned"], AssetFields("IssueAssets.LastAssigned")),
        }),
        PlaceholderNodeVM.Group(_helpDeskLocalizer["IssueHistory"], new()
        {
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueHistory.LastAdded.Author.Name"], "{IssueHistory.LastAdded.Author.Name}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueHistory.IssueStatus.LastAdded.Author.Name"], "{IssueHistory.IssueStatus.LastAdded.Author.Name}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueHistory.IssuePriority.LastAdded.Author.Name"], "{IssueHistory.IssuePriority.LastAdded.Author.Name}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueHistory.IssueAssigneeGroup.LastAdded.Author.Name"], "{IssueHistory.IssueAssigneeGroup.LastAdded.Author.Name}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueHistory.IssueAssigneePerson.LastAdded.Author.Name"], "{IssueHistory.IssueAssigneePerson.LastAdded.Author.Name}"),
        }),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["OrganizationContractBillingRate.SubscriptionRemaining"], "{OrganizationContractBillingRate.SubscriptionRemaining}"),
        PlaceholderNodeVM.Group(_helpDeskLocalizer["IssueSolutions"], new()
        {
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueSolutions.LastAdded.KBPost.Number"], "{IssueSolutions.LastAdded.KBPost.Number}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueSolutions.LastAdded.KBPost.Title"], "{IssueSolutions.LastAdded.KBPost.Title}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["IssueSolutions.LastAdded.KBPost.Summary"], "{IssueSolutions.LastAdded.KBPost.Summary}")
        }),
        CIFields(_helpDeskLocalizer["AllIssueConfigurationItems"], "AllIssueConfigurationItems")
    };

    /// <summary>
    /// The fixed knowledge base fields: authorship lists, the current post's fields, and groups for
    /// the last rating and the last favourite marking, each with the fields of the related post. It
    /// reads no attribute lists, so its result depends only on the localizer.
    /// </summary>
    private List<PlaceholderNodeVM> AllKnowledgeBaseFields() => new List<PlaceholderNodeVM> {
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["Author.Name"], "{Author.Name}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["Contributors.All.Name"], "{Contributors.All.Name}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["Editors.All.Name"], "{Editors.All.Name}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["Reviewers.All.Name"], "{Reviewers.All.Name}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPost.List"], "$KBPosts.Begin<br/>$KBPosts.End"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPost.Number"], "{KBPost.Number}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPost.Title"], "{KBPost.Title}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPost.Summary"], "{KBPost.Summary}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPost.Body"], "{KBPost.Body}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPost.CreatedDate"], "{KBPost.CreatedDate}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPost.UpdatedDate"], "{KBPost.UpdatedDate}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPost.PublishDate"], "{KBPost.PublishDate}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPost.ExpirationDate"], "{KBPost.ExpirationDate}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPost.ArchiveDate"], "{KBPost.ArchiveDate}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPost.RatingAverage"], "{KBPost.RatingAverage}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPost.RatingCount"], "{KBPost.RatingCount}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPost.ViewsCount"], "{KBPost.ViewsCount}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPost.DislikeCount"], "{KBPost.DislikeCount}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPost.LikeCount"], "{KBPost.LikeCount}"),
            PlaceholderNodeVM.Group(_helpDeskLocalizer["KBPostRating.Last"], new() {
                PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPost.Last.Rating"], "{KBPostRating.Last.Rate}"),
                PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPostRating.Last.Person.FullName"], "{KBPostRating.Last.KBPost.Person.FullName}"),
                PlaceholderNodeVM.Group(_helpDeskLocalizer["KBPostRating.Last.KBPost"], new()
            {
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPostRating.Last.KBPost.Number"], "{KBPostRating.Last.KBPost.Number}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPostRating.Last.KBPost.Title"], "{KBPostRating.Last.KBPost.Title}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPostRating.Last.KBPost.Summary"], "{KBPostRating.Last.KBPost.Summary}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPostRating.Last.KBPost.CreatedDate"], "{KBPostRating.Last.KBPost.CreatedDate}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPostRating.Last.KBPost.UpdatedDate"], "{KBPostRating.Last.KBPost.UpdatedDate}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPostRating.Last.KBPost.PublishDate"], "{KBPostRating.Last.KBPost.PublishDate}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPostRating.Last.KBPost.ExpirationDate"], "{KBPostRating.Last.KBPost.ExpirationDate}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPostRating.Last.KBPost.ArchiveDate"], "{KBPostRating.Last.KBPost.ArchiveDate}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPostRating.Last.KBPost.RatingAverage"], "{KBPostRating.Last.KBPost.RatingAverage}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPostRating.Last.KBPost.RatingCount"], "{KBPostRating.Last.KBPost.RatingCount}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPostRating.Last.KBPost.ViewsCount"], "{KBPostRating.Last.KBPost.ViewsCount}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPostRating.Last.KBPost.DislikeCount"], "{KBPostRating.Last.KBPost.DislikeCount}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPostRating.Last.KBPost.LikeCount"], "{KBPostRating.Last.KBPost.LikeCount}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPostRating.Last.KBPost.Author.FullName"], "{KBPostRating.Last.KBPost.Author.FullName}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPostRating.Last.KBPost.LastAuthor.FullName"], "{KBPostRating.Last.KBPost.LastAuthor.FullName}")
                }),
            }),
            PlaceholderNodeVM.Group(_helpDeskLocalizer["KBPostMarking.Last.Favourite"], new() {
                PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPostMarking.Last.Favourite.Person.FullName"], "{KBPostMarking.Last.Favourite.KBPost.Person.FullName}"),
                PlaceholderNodeVM.Group(_helpDeskLocalizer["KBPostMarking.Last.Favourite.KBPost"], new()
            {
                 PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPostMarking.Last.Favourite.KBPost.Number"], "{KBPostMarking.Last.Favourite.KBPost.Number}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPostMarking.Last.Favourite.KBPost.Title"], "{KBPostMarking.Last.Favourite.KBPost.Title}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPostMarking.Last.Favourite.KBPost.Summary"], "{KBPostMarking.Last.Favourite.KBPost.Summary}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPostMarking.Last.Favourite.KBPost.CreatedDate"], "{KBPostMarking.Last.Favourite.KBPost.CreatedDate}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPostMarking.Last.Favourite.KBPost.UpdatedDate"], "{KBPostMarking.Last.Favourite.KBPost.UpdatedDate}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPostMarking.Last.Favourite.KBPost.PublishDate"], "{KBPostMarking.Last.Favourite.KBPost.PublishDate}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPostMarking.Last.Favourite.KBPost.ExpirationDate"], "{KBPostMarking.Last.Favourite.KBPost.ExpirationDate}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPostMarking.Last.Favourite.KBPost.ArchiveDate"], "{KBPostMarking.Last.Favourite.KBPost.ArchiveDate}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPostMarking.Last.Favourite.KBPost.RatingAverage"], "{KBPostMarking.Last.Favourite.KBPost.RatingAverage}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPostMarking.Last.Favourite.KBPost.RatingCount"], "{KBPostMarking.Last.Favourite.KBPost.RatingCount}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPostMarking.Last.Favourite.KBPost.ViewsCount"], "{KBPostMarking.Last.Favourite.KBPost.ViewsCount}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPostMarking.Last.Favourite.KBPost.DislikeCount"], "{KBPostMarking.Last.Favourite.KBPost.DislikeCount}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPostMarking.Last.Favourite.KBPost.LikeCount"], "{KBPostMarking.Last.Favourite.KBPost.LikeCount}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPostMarking.Last.Favourite.KBPost.Author.FullName"], "{KBPostMarking.Last.Favourite.KBPost.Author.FullName}"),
        PlaceholderNodeVM.Entry(_helpDeskLocalizer["KBPostMarking.Last.Favourite.KBPost.LastAuthor.FullName"], "{KBPostMarking.Last.Favourite.KBPost.LastAuthor.FullName}")
                }),
            }),
        };

    /// <summary>
    /// The asset tree: a link entry, a list template, the full AssetFields set under the "Asset"
    /// prefix, and the asset custom attributes again at the top level.
    /// </summary>
    private List<PlaceholderNodeVM> AllAssetsFields()
    {

        // These top-level custom tokens have no prefix, giving "{Cost}" for an attribute named
        // Cost, while the copy inside "Base attributes" gives "{Asset.Cost}".
        var customAttributes = BuildGroup(_assetCustomAttributes, _helpDeskLocalizer["CustomAttributes"],
            att => new[] { PlaceholderNodeVM.Entry(att.LabelTranslated, "{" + att.Name + "}") });

        // The link entry joins two tokens with a dot, the same way the issue link entries do.
        var fields = new List<PlaceholderNodeVM>
        {
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["AssetLink.AssetUrl"],    "{AssetLink}.{AssetUrl}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["Assets list"],     "$Assets.Begin<br/>$Assets.End"),
            PlaceholderNodeVM.Group(_helpDeskLocalizer["Base attributes"],          AssetFields("Asset")),
        };
        // Left out when no asset attribute without a system code exists.
        if (customAttributes != null) fields.Add(customAttributes);
        return fields;
    }

    /// <summary>
    /// The fixed document fields, followed by the document custom attributes when there are any.
    /// Their tokens are just the attribute name in braces with no prefix, for example "{Cost}".
    /// </summary>
    private List<PlaceholderNodeVM> AllDocumentManagementFields()
    {
        // Built from the document list that CreateAsync loaded, every system attribute code
        // included.
        var customAttributes = BuildGroup(_documentCustomAttributes, _helpDeskLocalizer["CustomAttributes"],
            att => new[] { PlaceholderNodeVM.Entry(att.LabelTranslated, "{" + att.Name + "}") });

        // The list template comes first, then the document's own fields in a fixed order.
        var fields = new List<PlaceholderNodeVM>
        {
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["Documents list"],             "$Documents.Begin<br/>$Documents.End"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["DocumentNumber"],             "{DocumentNumber}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["DocumentName"],               "{DocumentName}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["DocumentDescription"],        "{DocumentDescription}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["DocumentSender.Name"],        "{DocumentSender.Name}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["DocumentRecipient.Name"],     "{DocumentRecipient.Name}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["DocumentSenderOrganization.Name"],    "{DocumentSenderOrganization.Name}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["DocumentRecipientOrganization.Name"], "{DocumentRecipientOrganization.Name}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["DocumentDateOfWriting"],      "{DocumentDateOfWriting}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["DocumentReceivedDate"],       "{DocumentReceivedDate}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["DocumentPostedDate"],         "{DocumentPostedDate}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["DocumentType.Name"],          "{DocumentType.Name}"),
        };
        // Appended last and left out when no document attribute exists.
        if (customAttributes != null) fields.Add(customAttributes);
        return fields;
    }

    /// <summary>
    /// The person tree for user management: the "Person" fields with a location without ManagedBy
    /// and a plain manager, followed by extra entries for the recipient, the login link and the
    /// last added user login.
    /// </summary>
    private List<PlaceholderNodeVM> AllUserManagementFields()
    {
        // PersonFields returns a new list, so appending to it here changes no other tree.
        var fields = PersonFields("Person", 1, 1);
        fields.AddRange(
        [
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["Organizational structures"], "{Person.OrganizationalStructures}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["Pelbefen link"], "{PelbefenLink}.{'Pelbefen'}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["Recipient id"], "{Recipient.Id}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["Recipient issue list default view id"], "{Recipient.GridIssues.DefaultView.Id}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["{Person.UserLogins.LastAdded.PasswordAutomaticallyGenerated.Username}"], "{Person.UserLogins.LastAdded.Username}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["{Person.UserLogins.LastAdded.PasswordAutomaticallyGenerated}"], "{Person.UserLogins.LastAdded.PasswordAutomaticallyGenerated}")
        ]);
        // The extra entries come after the location and manager groups, since AddRange appends to
        // the end.
        return fields;
    }

    /// <summary>
    /// Two fixed configuration item fields: a list template and the item name token.
    /// </summary>
    private List<PlaceholderNodeVM> AllCIFields() => new List<PlaceholderNodeVM> {
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["Configuration Item list"], "$ConfigurationItems.Begin<br/>$ConfigurationItems.End"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["ConfigurationItem.Name"], "{ConfigurationItem.Name}")
    };

    /// <summary>
    /// The fixed configuration item relation fields: a list template, both ends of the relation,
    /// and the relation type's name and inverse name.
    /// </summary>
    private List<PlaceholderNodeVM> AllCIRelationFields() => new List<PlaceholderNodeVM> {
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["CI relation list"], "$CIRelations.Begin<br/>$CIRelations.End"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["ParentConfigurationItem.Name"], "{ParentConfigurationItem.Name}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["ChildConfigurationItem.Name"], "{ChildConfigurationItem.Name}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["ConfigurationItemRelationType.Name"], "{ConfigurationItemRelationType.Name}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["ConfigurationItemRelationType.InverseName"], "{ConfigurationItemRelationType.InverseName}")
    };

    /// <summary>
    /// Placeholders for the forwarded email, which GetIssueFields adds only for email templates,
    /// under their own group.
    /// </summary>
    private List<PlaceholderNodeVM> EmailTemplateDiagnosticFields()
    {
        // A new list on each call, in a fixed order: from, to, date, cc, subject, body.
        return new List<PlaceholderNodeVM>
        {
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["Forwarded email - from"], "{ForwardedEmail.From}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["Forwarded email - to"], "{ForwardedEmail.To}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["Forwarded email - date"], "{ForwardedEmail.Date}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["Forwarded email - cc"], "{ForwardedEmail.CC}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["Forwarded email - subject"], "{ForwardedEmail.Subject}"),
            PlaceholderNodeVM.Entry(_helpDeskLocalizer["Forwarded email - body"], "{ForwardedEmail.Body}")
        };
    }
    #endregion
}
