/*
 * Describes the grid that lists CI relations: its columns, where it fetches rows and which extra
 * data the server is asked to include. A constructor picks the grid name and fixes the route
 * values sent to the AllForGrid action of CIRelations. Initialize loads the CIRelation attribute
 * definitions and turns each eligible one into an extra column. It must finish before GetColumns
 * is enumerated, or those columns do not appear. GetColumns yields the fixed columns, then the
 * attribute columns, then an optional action column. SelectViewDefinition adds route flags based
 * on which columns the chosen view leaves visible.
 */
using Kendo.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.Infrastructure.GridColumns;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Settings.Dictionary;
using System.Text.Encodings.Web;
using System.Web;

namespace Pelbefen.Web.Console.Models.CMDB.CIRelation;

public class CIRelationGridVM : GridReportVM<CIRelationGridInlineVM>
{
    /// <summary>
    /// These ids become filters in the data source's route values. Each constructor sets at most
    /// two of them, and the rest stay null.
    /// </summary>
    private Guid? configurationItemId = null;
    private Guid? configurationItemTypeId = null;
    private Guid? licenseInventoryId = null;

    /// <summary>
    /// Filled by Initialize and yielded by GetColumns after the fixed columns; stays empty if
    /// Initialize is never called.
    /// </summary>
    private List<GridColumn> attributeValueColumns = new();

    /// <summary>
    /// CrudButtonsEnabled decides whether the action column exists at all; the other three flags
    /// choose which actions it offers.
    /// </summary>
    public bool CrudButtonsEnabled { get; set; } = true;
    public bool CrudEditEnabled { get; set; } = true;
    public bool CrudDeleteEnabled { get; set; } = true;
    public bool CrudDisableEnabled { get; set; } = true;

    public CIRelationGridVM() : base("GridCIRelation")
    {
        ServerExport = true;

        // Both fields are still null here, so the request carries no configuration item or license
        // filter.
        DataSource = new AjaxGridDataSource("AllForGrid", "CIRelations", new { configurationItemId = configurationItemId, licenseInventoryId = licenseInventoryId });
    }
    /// <summary>
    /// Grid for the relations of one license inventory; it also turns on AutoFill and
    /// EnableScrollInTabStrip.
    /// </summary>
    public CIRelationGridVM(Guid licenseInventoryId) : base("GridLicenseInventoryCIRelation")
    {
        this.licenseInventoryId = licenseInventoryId;
        AutoFill = true;
        EnableScrollInTabStrip = true;
        // licenseInventoryId here is the parameter, which holds the same value as the field just
        // set; configurationItemId stays null.
        DataSource = new AjaxGridDataSource("AllForGrid", "CIRelations", new { configurationItemId = configurationItemId, licenseInventoryId = licenseInventoryId });
    }

    /// <summary>
    /// The grid name carries the type id with hyphens changed to underscores, e.g. type
    /// 0f8fad5b-d9cb-469f-a165-70867728950e gives
    /// GridCIRelation_0f8fad5b_d9cb_469f_a165_70867728950e, so each CI type gets its own grid name.
    /// </summary>
    public CIRelationGridVM(Guid configurationItemTypeId, Guid? configurationItemId) : base($"GridCIRelation_{configurationItemTypeId}".Replace('-', '_'))
    {
        this.configurationItemId = configurationItemId;
        this.configurationItemTypeId = configurationItemTypeId;
        // A null configurationItemId sends no item filter; licenseInventoryId is always null on
        // this path.
        DataSource = new AjaxGridDataSource("AllForGrid", "CIRelations", new { configurationItemId = configurationItemId, licenseInventoryId = licenseInventoryId });
    }

    /// <summary>
    /// Awaits each dictionary definition and each translation one after another, so its cost grows
    /// with the number of dictionary attributes and their values.
    /// </summary>
    public async Task Initialize(ApiContext apiContext, TranslationService translationService)
    {
        var attributes = await apiContext.CachedAttributeDefinitions.GetAllAsync(Pelbefen.Shared.Common.MHModule.CMDB, Pelbefen.Shared.Common.BusinessObjectType.CIRelation);
        //remove duplicates
        attributes = attributes.GroupBy(c => c.Name).Select(g => g.First()).ToList();

        // Keeps only definitions visible outside forms whose names are made of letters and digits,
        // e.g. a name with a space is skipped. The name is also the key read from Values, and the
        // grouping above keeps the first definition of each name.
        foreach (var attr in attributes.Where(c => c.IsVisibleOutsideForm && c.Name.All(char.IsLetterOrDigit)))
        {
            // The default column reads the text stored under the attribute's name, or null when
            // the row has no such key.
            GridDataColumn column = new GridAttributeValueColumn(attr)
                .SetValueAccessor<CIRelationGridInlineVM>(x => x.Values.GetValueOrDefault(attr.Name));

            // Dictionary-backed attributes instead get a foreign column whose options carry the
            // dictionary value id as Value and its translated text as Text.
            if (attr.DictionaryDefinitionId != null && attr.DataType == AttributeDataType.DictionaryValue)
            {
                var dictionaryDefinition = await apiContext.CachedDictionaryDefinitions.GetAsync(attr.DictionaryDefinitionId.Value);
                List<SelectListItem> translatedValues = new List<SelectListItem>();
                foreach (var dictVal in dictionaryDefinition.Values)
                {
                    var value = await translationService.Translate(dictVal.Value);
                    translatedValues.Add(new SelectListItem(value, dictVal.Id.ToString()));
                }

                // The second and third arguments name the fields used as option value and option
                // text.
                SelectList sl = new SelectList(translatedValues, nameof(SelectListItem.Value), nameof(SelectListItem.Text));

                // Replaces the column built above for this attribute.
                column = new GridAttributeValueForeignColumn(attr, sl);
            }

            attributeValueColumns.Add(column);
        }
    }

    /// <summary>
    /// The order of the yield statements is the order of the columns. Each first argument is a
    /// property path such as "ParentConfigurationItem.Name".
    /// </summary>
    public override IEnumerable<GridColumn> GetColumns()
    {
        // A missing parent, child or relation type shows as "-" rather than as empty text.
        yield return new GridDataColumn(nameof(CIRelationGridInlineVM.ParentConfigurationItem) + "." + nameof(CIRelationGridInlineVM.ParentConfigurationItem.Name))
            .SetValueAccessor<CIRelationGridInlineVM>(x => x.ParentConfigurationItem?.Name ?? "-")
            .Titled("Configuration item (Parent CI)")
            .Template("CIRelationParentNameTeplate");
        yield return new GridDataColumn(nameof(CIRelationGridInlineVM.ChildConfigurationItem) + "." + nameof(CIRelationGridInlineVM.ChildConfigurationItem.Name))
            .SetValueAccessor<CIRelationGridInlineVM>(x => x.ChildConfigurationItem?.Name ?? "-")
            .Titled("Configuration item (Child CI)")
            .Template("CIRelationChildNameTeplate");
        yield return new GridDataColumn(nameof(CIRelationGridInlineVM.ConfigurationItemRelationType) + "." + nameof(CIRelationGridInlineVM.ConfigurationItemRelationType.Name))
            .SetValueAccessor<CIRelationGridInlineVM>(x => x.ConfigurationItemRelationType?.Name ?? "-")
            .Titled("Relation")
            .Template("CIRelationRelationNameTeplate");
        // Hidden by default, and shares the relation template with the Relation column.
        yield return new GridDataColumn(nameof(CIRelationGridInlineVM.ConfigurationItemRelationType) + "." + nameof(CIRelationGridInlineVM.ConfigurationItemRelationType.InverseName))
            .SetValueAccessor<CIRelationGridInlineVM>(x => x.ConfigurationItemRelationType?.InverseName ?? "-")
            .Titled("Inverse relation")
            .Hide()
            .Template("CIRelationRelationNameTeplate");

        // SelectViewDefinition asks the server for person data when this column or the child one
        // below is visible.
        yield return new GridDataColumn(nameof(CIRelationGridInlineVM.ParentConfigurationItemPersonDisabled))
            .Titled("Person - Active (Parent CI)")
            .Template("ParentConfigurationItemPersonDisabledIconTemplate");
        yield return new GridDataColumn(nameof(CIRelationGridInlineVM.ChildConfigurationItemPersonDisabled))
            .Titled("Person - Active (Child CI)")
            .Template("ChildConfigurationItemPersonDisabledIconTemplate");
        yield return new GridDataColumn(nameof(CIRelationGridInlineVM.ParentConfigurationItemPersonOrganization))
            .Titled("Person - Organization (Parent CI)")
            .AddOperator(FilterOperator.Contains)
            .AddOperator(FilterOperator.DoesNotContain)
            .Hide();
        yield return new GridDataColumn(nameof(CIRelationGridInlineVM.ChildConfigurationItemPersonOrganization))
            .Titled("Person - Organization (Child CI)")
            .AddOperator(FilterOperator.Contains)
            .AddOperator(FilterOperator.DoesNotContain)
            .Hide();
        yield return new GridDataColumn(nameof(CIRelationGridInlineVM.ParentConfigurationItemInventoryNo))
            .Titled("Inventory number (Parent CI)")
            .Hide();
        yield return new GridDataColumn(nameof(CIRelationGridInlineVM.ChildConfigurationItemInventoryNo))
            .Titled("Inventory number (Child CI)")
            .Hide();
        yield return new GridDataColumn(nameof(CIRelationGridInlineVM.ParentConfigurationItemOrganizationalStructureFullPathName))
            .Titled("Organizational structure (Parent CI)")
            .Hide();
        yield return new GridDataColumn(nameof(CIRelationGridInlineVM.ChildConfigurationItemOrganizationalStructureFullPathName))
            .Titled("Organizational structure (Child CI)")
            .Hide();
        yield return new GridDataColumn(nameof(CIRelationGridInlineVM.ParentConfigurationItemLocationStructureFullPathName))
            .Titled("Location structure (Parent CI)")
            .Hide();
        yield return new GridDataColumn(nameof(CIRelationGridInlineVM.ChildConfigurationItemLocationStructureFullPathName))
            .Titled("Location structure (Child CI)")
            .Hide();
        // Whether these two columns are visible decides the includeOrganizationalStructure and
        // includeLocationStructure route flags in SelectViewDefinition.
        yield return new GridDataColumn(nameof(CIRelationGridInlineVM.OrganizationalStructureName))
            .Hide();
        yield return new GridDataColumn(nameof(CIRelationGridInlineVM.LocationStructureName))
            .Hide();
        yield return new GridDataColumn(nameof(CIRelationGridInlineVM.Attributes))
            .Sortable(false)
            .SuggestedFilter(false)
            .Titled("Attributes")
            .Template("CIRelationAttributesTeplate");
        // These values are computed on each row from the approval lists and are neither sortable
        // nor filterable.
        yield return new GridDataColumn(nameof(CIRelationGridInlineVM.CreatingApprovalsFormatted))
            .Sortable(false)
            .Filterable(false)
            .Template("CIRelationApprovalsTemplate")
            .Hide();
        yield return new GridDataColumn(nameof(CIRelationGridInlineVM.DisablingApprovalsFormatted))
            .Sortable(false)
            .Filterable(false)
            .Template("CIRelationApprovalsTemplate")
            .Hide();
        yield return new GridDataColumn(nameof(CIRelationGridInlineVM.CreatingIssueNumber))
            .Sortable(false)
            .Filterable(false)
            .Hide();
        yield return new GridDataColumn(nameof(CIRelationGridInlineVM.DisablingIssueNumber))
            .Sortable(false)
            .Filterable(false)
            .Hide();
        yield return new GridDataColumn(nameof(CIRelationGridInlineVM.CreatingIssueAuthor))
            .Sortable(false)
            .Filterable(false)
            .Hide();
        yield return new GridDataColumn(nameof(CIRelationGridInlineVM.DisablingIssueAuthor))
            .Sortable(false)
            .Filterable(false)
            .Hide();
        // Shows the derived IsActive rather than Disabled.
        yield return new GridDataColumn(nameof(CIRelationGridInlineVM.IsActive))
            .Template("ActiveIconTemplate");
        yield return new GridDataColumn(nameof(CIRelationGridInlineVM.CreatedBy));
        yield return new GridDataColumn(nameof(CIRelationGridInlineVM.CreatedDate))
            .Format(GridDataColumnFormat.ShortDateTime);
        yield return new GridDataColumn(nameof(CIRelationGridInlineVM.DisabledBy));
        yield return new GridDataColumn(nameof(CIRelationGridInlineVM.DisabledDate))
            .Format(GridDataColumnFormat.ShortDateTime);

        // Attribute columns follow the fixed ones, in the order Initialize added them.
        foreach (var attributeValueColumn in attributeValueColumns)
            yield return attributeValueColumn;

        if (CrudButtonsEnabled)
        {
            // The flags are OR-ed together: with delete and edit both on, the column offers Delete
            // | Update. With both off it holds None, but the column is still yielded and may carry
            // only the Disable action.
            GridCrudColumn column = new GridCrudColumn(
                (CrudDeleteEnabled ? GridCrudAction.Delete : GridCrudAction.None) |
                (CrudEditEnabled ? GridCrudAction.Update : GridCrudAction.None));
            if (CrudDisableEnabled)
            {
                // Adds a Disable action alongside the built-in ones, given as label, action name
                // and icon class.
                column.AddAction(new GridAction("Disable", "disable", "fal fa-ban"));
            }
            yield return column;
        }
    }

    /// <summary>
    /// Calls the base first, then adds route values for the data request. Every constructor sets an
    /// AjaxGridDataSource, so the as-casts below give a non-null value. TryAdd leaves a key that is
    /// already present unchanged.
    /// </summary>
    public override void SelectViewDefinition(Guid? id)
    {
        base.SelectViewDefinition(id);
        ((DataSource as AjaxGridDataSource).RouteData).TryAdd("viewDefinitionId", id);

        if (IsColumnHidden(nameof(CIRelationGridInlineVM.OrganizationalStructureName)) == false) ((DataSource as AjaxGridDataSource).RouteData).TryAdd("includeOrganizationalStructure", true);
        if (IsColumnHidden(nameof(CIRelationGridInlineVM.LocationStructureName)) == false) ((DataSource as AjaxGridDataSource).RouteData).TryAdd("includeLocationStructure", true);
        // One visible person-status column, parent or child, is enough to request person data.
        if (IsColumnHidden(nameof(CIRelationGridInlineVM.ParentConfigurationItemPersonDisabled)) == false || IsColumnHidden(nameof(CIRelationGridInlineVM.ChildConfigurationItemPersonDisabled)) == false)
            ((DataSource as AjaxGridDataSource).RouteData).TryAdd("includePerson", true);

    }
}
