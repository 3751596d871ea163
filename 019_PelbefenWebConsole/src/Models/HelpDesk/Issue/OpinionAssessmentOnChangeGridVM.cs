/*
 * Builds a grid of the task issues related to one issue within a given system category, with one
 * column for each eligible custom attribute of that category's form. The constructor fixes the
 * data source and layout flags. Initialize must then run to read the row-click setting, resolve
 * the form and build the attribute columns. GetColumns places the fixed columns around them, so it
 * yields no attribute columns before Initialize completes.
 */
using Pelbefen.Shared;
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Settings.Configuration;
using Pelbefen.Web.DTO.Settings.Dictionary;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue;

public class OpinionAssessmentOnChangeGridVM : GridReportVM<IssueGridInlineVM>
{
    /// <summary>
    /// _formId starts as the caller's form id. When it is null, Initialize fills it from the
    /// category's first form.
    /// </summary>
    private readonly Guid _issueCategorySystemCode;
    private Guid? _formId;
    private List<AttributeDefinitionDto>? _attributes = new();

    List<GridDataColumn> attributeValueColumns = [];


    public OpinionAssessmentOnChangeGridVM(Guid issueId, Guid issueCategorySystemCode, string name, Guid? formId) : base(name)
    {
        // The request asks only for tasks, filtered by the category code, with relation types
        // included.
        DataSource = new AjaxGridDataSource("AllRelatedIssuesForGrid", "Issues", new { issueId, IssueTypeCode = IssueTypeCode.Task, IssueCategorySystemCode = issueCategorySystemCode, IncludeRelationTypes = true });
        Maximize = true;
        AutoFill = true;
        EnableScrollInTabStrip = true;
        DoNotSelectCurrentTabInTabStrip = true;
        _issueCategorySystemCode = issueCategorySystemCode;
        _formId = formId;

        Unlocked = true;
    }

    /// <summary>
    /// Each call appends to attributeValueColumns without clearing it, so a second call adds every
    /// attribute column again.
    /// </summary>
    public async Task Initialize(ApiContext apiContext)
    {
        var UserInterface = await apiContext.Configuration.GetUserInterfaceGeneralConfiguration();
        RowClickDetails = UserInterface.IssueGridRowClickGoToDetails;

        if (!_formId.HasValue)
        {
            var formResponse = await apiContext.FormDefinition.GetForIssueCategorySystemCode(new()
            {
                IssueCategorySystemCode = _issueCategorySystemCode
            });

            // If the category has no form, _formId stays null and GetAllAsync receives null.
            _formId = formResponse.Content.FirstOrDefault()?.Id;
        }

        _attributes = await apiContext.IssueAttributeClient.GetAllAsync(_formId);
        var dictionaryClient = apiContext.CachedDictionaryDefinitions;

        // Only non-system attributes that are shown outside the form and have letter-or-digit
        // names become columns, so the "Values." path holds a plain name. A null OrderIndex sorts
        // as Int32.MinValue, so OrderIndex values 2, null, 1 come out in the order null, 1, 2.
        foreach (var attr in _attributes.Where(c => !c.SystemAttributeCode.HasValue && c.IsVisibleOutsideForm && c.Name.All(char.IsLetterOrDigit)).OrderBy(a => a.OrderIndex ?? Int32.MinValue))
        {
            var custom = new GridDataColumn("Values." + attr.Name).Titled(attr.LabelTranslated);
            // The accessor reads the row's Values dictionary by attribute name, and a missing key
            // yields the default.
            custom.SetValueAccessor<IssueGridInlineVM>(x => x.Values.GetValueOrDefault(attr.Name)!);

            // A dictionary-backed reference replaces the plain column with a multi-select foreign
            // column whose select list maps each dictionary value Id to its Value text.
            if (attr.DictionaryDefinitionId.HasValue && attr.DataType == AttributeDataType.Reference)
            {
                var dict = await dictionaryClient.GetAsync(attr.DictionaryDefinitionId!.Value);
                SelectList selectList = new SelectList(dict.Values, "Id", "Value");

                custom = new GridForeignColumn("Values." + attr.Name, selectList).Multi(true).Titled(attr.LabelTranslated).Template("DictionaryReferenceTemplate");
                custom.SetValueAccessor<IssueGridInlineVM>(x => x.Values.GetValueOrDefault(attr.Name)!);
            }

            // The data type sets the column's value type. Decimal also gets moneyTemplate here,
            // before the control-type chain below makes its own template call.
            switch (attr.DataType)
            {
                case AttributeDataType.Bit:
                    custom.OfType(typeof(bool));
                    break;
                case AttributeDataType.DateTime:
                    custom.OfType(typeof(DateTime));
                    break;
                case AttributeDataType.Numeric:
                    custom.OfType(typeof(double));
                    break;
                case AttributeDataType.Decimal:
                    custom.OfType(typeof(decimal));
                    custom.Template("moneyTemplate");
                    break;
                case AttributeDataType.String:
                    custom.OfType(typeof(string));
                    break;
                case AttributeDataType.Reference:
                    custom.OfType(typeof(Guid?));
                    break;
                case AttributeDataType.FormattedTextValue:
                    custom.OfType(typeof(string));
                    break;
                default:
                    break;
            }

            // Control type is checked first, so a Date control on a Decimal attribute calls
            // DateTemplate rather than DecimalTemplate. Only Numeric and Decimal attributes with
            // none of these control types receive DataFormat.
            if (attr.ControlType == AttributeControlType.MultiLineText)
            {
                custom.Template("MultiLineTextTemplate");
            }
            else if (attr.ControlType == AttributeControlType.MultiSelect)
            {
                custom.Template("MultiValuesTemplate");
            }
            else if (attr.ControlType == AttributeControlType.Date)
            {
                custom.Template("DateTemplate");
            }
            else if (attr.ControlType == AttributeControlType.Time)
            {
                custom.Template("TimeTemplate");
            }
            else if (attr.ControlType == AttributeControlType.DateTime)
            {
                custom.Template("DateTimeTemplate");
            }
            else if (attr.DataType == AttributeDataType.Numeric)
            {
                custom.Template("NumericTemplate");
                custom.Format(attr.DataFormat);
            }
            else if (attr.DataType == AttributeDataType.Decimal)
            {
                custom.Template("DecimalTemplate");
                custom.Format(attr.DataFormat);
            }
            else if (attr.DataType == AttributeDataType.Bit)
            {
                custom.Template("BitTemplate");
            }

            attributeValueColumns.Add(custom);
        }
    }

    public override IEnumerable<GridColumn> GetColumns()
    {
        // When row clicks go to details, Number is a plain column; otherwise it is a details link
        // column.
        if (RowClickDetails)
        {
            yield return new GridDataColumn("Number");
        }
        else
        {
            yield return new GridDetailsColumn("Number", "Issues", null);
        }

        yield return new GridDataColumn("AssigneePersonsFormatted");
        yield return new GridDataColumn("AssigneeGroupName");

        foreach(GridDataColumn column in attributeValueColumns)
        {
            yield return column;
        }

        // The read action column always comes last, after the attribute columns.
        yield return new GridCrudColumn(GridCrudAction.Read);
    }

    public override void SelectViewDefinition(Guid? id)
    {
        base.SelectViewDefinition(id);
        UpdateColumnVisibility();
    }
    
    public void UpdateColumnVisibility()
    {
    }
}
