/*
 * Builds view models for the console's picker controls and renders each one through a fixed Razor
 * partial view, so a view can output a picker with a single extension call on IHtmlHelper. Each
 * list-based method copies its arguments into a view model and returns html.Partial for that
 * entity's view. It uses an empty list when the ids are null and the control id when no control
 * name is given. Most entities also have a Guid? overload that wraps the one id in a list and
 * forwards with a limit of one. MultiSelectTreeViewControl and SingleSelectDropDownTreeControl
 * take their routing and naming settings from option records. The class has no fields, so calls
 * share no state.
 */
namespace Pelbefen.Web.Console.Helpers;

using Pelbefen.Web.Console.Models.CMDB.ConfigurationItem;
using Pelbefen.Web.Console.Models.Core.Document;
using Pelbefen.Web.Console.Models.Core.Organization;
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.Console.Models.Core.UserGroup;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.HelpDesk.RuleDefinition;
using Pelbefen.Web.Console.Models.Product;
using Pelbefen.Web.Console.Models.Project;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Web.Console.Models.Core.OrganizationalStructure;
using Pelbefen.Web.Console.Models.CMDB.Asset;
using Pelbefen.Web.Console.Models.Common;

/// <summary>
/// Holds only static extension methods, so Razor views call them as members of Html once this
/// namespace is imported.
/// </summary>
public static class HtmlHelpers
{
    /// <summary>
    /// Renders the user-group picker. maxCount defaults to the large limit 9999, while the
    /// single-id overload passes 1. dataFunctionName defaults to "getEmptyData" and is stored as
    /// AdditionalDataFunction. The other strings are stored unchanged, null included.
    /// </summary>
    public static IHtmlContent UserGroupSelectControlPartial(this IHtmlHelper html, List<Guid> userGroupIds, string controlId, string controlName = null, int maxCount = 9999, string dataFunctionName = "getEmptyData", string? dataFilter = null, string? onChangeFunctionName = null, string? onDataBoundFunction = null, string? tagTemplateId = null, string? itemTemplateId = null, bool autoBind = true, string? dataTag = null)
    {
        // A null userGroupIds becomes an empty list, so Values is never null when it reaches the
        // view. A null controlName falls back to controlId. For example, controlId "groups" with
        // no name gives ControlName "groups", so the id and name match unless a name is passed.
        var multiSelectVM = new UserGroupMultiSelectVM(controlId)
        {
            Values = userGroupIds ?? new List<Guid>(),
            ControlName = controlName ?? controlId,
            MaxCount = maxCount,
            AdditionalDataFunction = dataFunctionName,
            DataFilter = dataFilter,
            OnChange = onChangeFunctionName,
            OnDataBound = onDataBoundFunction,
            TagTemplateId = tagTemplateId,
            ItemTemplateId = itemTemplateId,
            AutoBind = autoBind,
            DataTag = dataTag
        };

        // html.Partial renders the view synchronously and returns its markup as IHtmlContent. The
        // path is app-relative and only resolved at render time, so renaming or moving the .cshtml
        // file fails at runtime, not at compile time.
        return html.Partial("~/Views/Partial/UserGroups/UserGroupSelectControlView.cshtml", multiSelectVM);
    }

    /// <summary>
    /// Single-value form. A null userGroupId gives an empty Values list, and a non-null one gives a
    /// list holding just that id, with maxCount fixed to 1. For example, userGroupId = g gives
    /// Values [g] and MaxCount 1. The forwarding call is positional, so its argument order must
    /// follow the list overload's parameter list exactly.
    /// </summary>
    public static IHtmlContent UserGroupSelectControlPartial(this IHtmlHelper html, Guid? userGroupId, string controlId, string controlName = null, string dataFunctionName = "getEmptyData", string? dataFilter = null, string? onChangeFunctionName = null, string? onDataBoundFunction = null, string? tagTemplateId = null, string? itemTemplateId = null, bool autoBind = true, string? dataTag = null)
        => html.UserGroupSelectControlPartial(userGroupId is null ? new() : new() { userGroupId.Value }, controlId, controlName, 1, dataFunctionName, dataFilter, onChangeFunctionName, onDataBoundFunction, tagTemplateId, itemTemplateId, autoBind, dataTag);

    /// <summary>
    /// Has the same shape as UserGroupSelectControlPartial but builds an AssigneeGroupMultiSelectVM
    /// and takes no dataFunctionName. AdditionalDataFunction is therefore not assigned here and
    /// keeps whatever value that view model gives it itself.
    /// </summary>
    public static IHtmlContent AssigneeGroupSelectControlPartial(this IHtmlHelper html, List<Guid> userGroupIds, string controlId, string controlName = null, int maxCount = 9999, string? dataFilter = null, string? onChangeFunctionName = null, string? onDataBoundFunction = null, string? tagTemplateId = null, string? itemTemplateId = null, bool autoBind = true, string? dataTag = null)
    {
        // Values and ControlName follow the same null rules as the user-group picker: an empty
        // list for null ids, and controlId for a missing name.
        var multiSelectVM = new AssigneeGroupMultiSelectVM(controlId)
        {
            Values = userGroupIds ?? new List<Guid>(),
            ControlName = controlName ?? controlId,
            MaxCount = maxCount,
            DataFilter = dataFilter,
            OnChange = onChangeFunctionName,
            OnDataBound = onDataBoundFunction,
            TagTemplateId = tagTemplateId,
            ItemTemplateId = itemTemplateId,
            AutoBind = autoBind,
            DataTag = dataTag
        };

        // Renders through the same partial view as the user-group picker, passing a different view
        // model type. Changes to that view therefore affect both pickers.
        return html.Partial("~/Views/Partial/UserGroups/UserGroupSelectControlView.cshtml", multiSelectVM);
    }

    /// <summary>
    /// Forwards the optional id as a list of zero or one element, with maxCount 1. There is no
    /// dataFunctionName to pass, so the positional arguments after maxCount sit one place earlier
    /// than in the user-group single-value overload.
    /// </summary>
    public static IHtmlContent AssigneeGroupSelectControlPartial(this IHtmlHelper html, Guid? userGroupId, string controlId, string controlName = null, string? dataFilter = null, string? onChangeFunctionName = null, string? onDataBoundFunction = null, string? tagTemplateId = null, string? itemTemplateId = null, bool autoBind = true, string? dataTag = null)
    => html.AssigneeGroupSelectControlPartial(userGroupId is null ? new() : new() { userGroupId.Value }, controlId, controlName, 1, dataFilter, onChangeFunctionName, onDataBoundFunction, tagTemplateId, itemTemplateId, autoBind, dataTag);

    /// <summary>
    /// Person picker. Unlike the group pickers, dataTag comes before autoBind in the parameter
    /// list, so a caller passing these two by position must follow this order.
    /// </summary>
    public static IHtmlContent PersonSelectControlPartial(this IHtmlHelper html, List<Guid> personIds, string controlId, string controlName = null, int maxCount = 9999, string dataFunctionName = "getEmptyData", string? dataFilter = null, string? onChangeFunctionName = null, string? onDataBoundFunction = null, string? tagTemplateId = null, string? itemTemplateId = null, string? dataTag = null, bool autoBind = true)
    {
        // A null personIds becomes an empty list, and a missing controlName becomes controlId. All
        // other arguments are copied across unchanged.
        var multiSelectVM = new PersonMultiSelectVM(controlId)
        {
            Values = personIds ?? new List<Guid>(),
            ControlName = controlName ?? controlId,
            MaxCount = maxCount,
            AdditionalDataFunction = dataFunctionName,
            DataFilter = dataFilter,
            OnChange = onChangeFunctionName,
            OnDataBound = onDataBoundFunction,
            TagTemplateId = tagTemplateId,
            ItemTemplateId = itemTemplateId,
            DataTag = dataTag,
            AutoBind = autoBind
        };

        // Renders the person picker view with the populated view model.
        return html.Partial("~/Views/Partial/Persons/PersonSelectControlView.cshtml", multiSelectVM);
    }

    /// <summary>
    /// Single-person form. It forwards dataTag and then autoBind, the order the list overload
    /// declares them, with maxCount fixed to 1, so person id p gives Values [p].
    /// </summary>
    public static IHtmlContent PersonSelectControlPartial(this IHtmlHelper html, Guid? personId, string controlId, string controlName = null, string dataFunctionName = "getEmptyData", string? dataFilter = null, string? onChangeFunctionName = null, string? onDataBoundFunction = null, string? tagTemplateId = null, string? itemTemplateId = null, string? dataTag = null, bool autoBind = true)
        => html.PersonSelectControlPartial(personId is null ? new() : new() { personId.Value }, controlId, controlName, 1, dataFunctionName, dataFilter, onChangeFunctionName, onDataBoundFunction, tagTemplateId, itemTemplateId, dataTag, autoBind);

    /// <summary>
    /// Issue picker. It has no dataTag parameter, so DataTag is not assigned on this view model.
    /// Apart from that, it follows the same defaults as the other pickers: limit 9999 and
    /// "getEmptyData".
    /// </summary>
    public static IHtmlContent IssueSelectControlPartial(this IHtmlHelper html, List<Guid> ciIds, string controlId, string controlName = null, int maxCount = 9999, string dataFunctionName = "getEmptyData", string? dataFilter = null, string? onChangeFunctionName = null, string? onDataBoundFunction = null, string? tagTemplateId = null, string? itemTemplateId = null, bool autoBind = true)
    {
        // A null id list becomes an empty list before it is stored in Values.
        var multiSelectVM = new IssueMultiSelectVM(controlId)
        {
            Values = ciIds ?? new List<Guid>(),
            ControlName = controlName ?? controlId,
            MaxCount = maxCount,
            AdditionalDataFunction = dataFunctionName,
            DataFilter = dataFilter,
            OnChange = onChangeFunctionName,
            OnDataBound = onDataBoundFunction,
            TagTemplateId = tagTemplateId,
            ItemTemplateId = itemTemplateId,
            AutoBind = autoBind
        };

        // Renders the issue picker view.
        return html.Partial("~/Views/Partial/Issues/IssueSelectControlView.cshtml", multiSelectVM);
    }

    /// <summary>
    /// Configuration-item picker, which accepts a dataTag. Its single-id overload does not forward
    /// one, so a configuration item picker built from one id always gets the default null DataTag.
    /// </summary>
    public static IHtmlContent ConfigurationItemSelectControlPartial(this IHtmlHelper html, List<Guid> ciIds, string controlId, string controlName = null, int maxCount = 9999, string dataFunctionName = "getEmptyData", string? dataFilter = null, string? onChangeFunctionName = null, string? onDataBoundFunction = null, string? tagTemplateId = null, string? itemTemplateId = null, bool autoBind = true, string? dataTag = null)
        {
            // Applies the same null handling as the other pickers: empty Values for null ids, and
            // controlId as the name when none is given.
            var multiSelectVM = new ConfigurationItemMultiSelectVM(controlId)
            {
                Values = ciIds ?? new List<Guid>(),
                ControlName = controlName ?? controlId,
                MaxCount = maxCount,
                AdditionalDataFunction = dataFunctionName,
                DataFilter = dataFilter,
                OnChange = onChangeFunctionName,
                OnDataBound = onDataBoundFunction,
                TagTemplateId = tagTemplateId,
                ItemTemplateId = itemTemplateId,
                AutoBind = autoBind,
                DataTag = dataTag
            };

            // Renders the configuration-item picker view.
            return html.Partial("~/Views/Partial/ConfigurationItems/ConfigurationItemSelectControlView.cshtml", multiSelectVM);
        }

    /// <summary>
    /// Wraps ciId as a zero- or one-element list with maxCount 1. dataTag is not a parameter here,
    /// so the list overload receives its default of null.
    /// </summary>
    public static IHtmlContent ConfigurationItemSelectControlPartial(this IHtmlHelper html, Guid? ciId, string controlId, string controlName = null, string dataFunctionName = "getEmptyData", string? dataFilter = null, string? onChangeFunctionName = null, string? onDataBoundFunction = null, string? tagTemplateId = null, string? itemTemplateId = null, bool autoBind = true)
        => html.ConfigurationItemSelectControlPartial(ciId is null ? new() : new() { ciId.Value }, controlId, controlName, 1, dataFunctionName, dataFilter, onChangeFunctionName, onDataBoundFunction, tagTemplateId, itemTemplateId, autoBind);

    /// <summary>
    /// Document picker, built like the others, with no dataTag parameter.
    /// </summary>
    public static IHtmlContent DocumentSelectControlPartial(this IHtmlHelper html, List<Guid> documentIds, string controlId, string controlName = null, int maxCount = 9999, string dataFunctionName = "getEmptyData", string? dataFilter = null, string? onChangeFunctionName = null, string? onDataBoundFunction = null, string? tagTemplateId = null, string? itemTemplateId = null, bool autoBind = true)
    {
        // A null documentIds becomes an empty list, and a missing controlName becomes controlId.
        var multiSelectVM = new DocumentMultiSelectVM(controlId)
        {
            Values = documentIds ?? new List<Guid>(),
            ControlName = controlName ?? controlId,
            MaxCount = maxCount,
            AdditionalDataFunction = dataFunctionName,
            DataFilter = dataFilter,
            OnChange = onChangeFunctionName,
            OnDataBound = onDataBoundFunction,
            TagTemplateId = tagTemplateId,
            ItemTemplateId = itemTemplateId,
            AutoBind = autoBind
        };

        // Renders the document picker view.
        return html.Partial("~/Views/Partial/Documents/DocumentSelectControlView.cshtml", multiSelectVM);
    }

    /// <summary>
    /// Single-document form. A null id gives an empty selection, and a given id gives a one-item
    /// list with maxCount 1.
    /// </summary>
    public static IHtmlContent DocumentSelectControlPartial(this IHtmlHelper html, Guid? documentId, string controlId, string controlName = null, string dataFunctionName = "getEmptyData", string? dataFilter = null, string? onChangeFunctionName = null, string? onDataBoundFunction = null, string? tagTemplateId = null, string? itemTemplateId = null, bool autoBind = true)
        => html.DocumentSelectControlPartial(documentId is null ? new() : new() { documentId.Value }, controlId, controlName, 1, dataFunctionName, dataFilter, onChangeFunctionName, onDataBoundFunction, tagTemplateId, itemTemplateId, autoBind);


    /// <summary>
    /// Product picker, with the usual defaults of limit 9999 and "getEmptyData". It has no dataTag.
    /// </summary>
    public static IHtmlContent ProductSelectControlPartial(this IHtmlHelper html, List<Guid> productIds, string controlId, string controlName = null, int maxCount = 9999, string dataFunctionName = "getEmptyData", string? dataFilter = null, string? onChangeFunctionName = null, string? onDataBoundFunction = null, string? tagTemplateId = null, string? itemTemplateId = null, bool autoBind = true)
    {
        // Applies the same null handling for the ids and control name as the other pickers.
        var multiSelectVM = new ProductMultiSelectVM(controlId)
        {
            Values = productIds ?? new List<Guid>(),
            ControlName = controlName ?? controlId,
            MaxCount = maxCount,
            AdditionalDataFunction = dataFunctionName,
            DataFilter = dataFilter,
            OnChange = onChangeFunctionName,
            OnDataBound = onDataBoundFunction,
            TagTemplateId = tagTemplateId,
            ItemTemplateId = itemTemplateId,
            AutoBind = autoBind
        };

        // Renders the product picker view.
        return html.Partial("~/Views/Partial/Products/ProductSelectControlView.cshtml", multiSelectVM);
    }

    /// <summary>
    /// Single-product form that forwards positionally with maxCount 1.
    /// </summary>
    public static IHtmlContent ProductSelectControlPartial(this IHtmlHelper html, Guid? productId, string controlId, string controlName = null, string dataFunctionName = "getEmptyData", string? dataFilter = null, string? onChangeFunctionName = null, string? onDataBoundFunction = null, string? tagTemplateId = null, string? itemTemplateId = null, bool autoBind = true)
        => html.ProductSelectControlPartial(productId is null ? new() : new() { productId.Value }, controlId, controlName, 1, dataFunctionName, dataFilter, onChangeFunctionName, onDataBoundFunction, tagTemplateId, itemTemplateId, autoBind);

    /// <summary>
    /// Project picker, with the same parameters and defaults as the product picker.
    /// </summary>
    public static IHtmlContent ProjectSelectControlPartial(this IHtmlHelper html, List<Guid> projectIds, string controlId, string controlName = null, int maxCount = 9999, string dataFunctionName = "getEmptyData", string? dataFilter = null, string? onChangeFunctionName = null, string? onDataBoundFunction = null, string? tagTemplateId = null, string? itemTemplateId = null, bool autoBind = true)
    {
        // A null projectIds becomes an empty list, and a null controlName becomes controlId.
        var multiSelectVM = new ProjectMultiSelectVM(controlId)
        {
            Values = projectIds ?? new List<Guid>(),
            ControlName = controlName ?? controlId,
            MaxCount = maxCount,
            AdditionalDataFunction = dataFunctionName,
            DataFilter = dataFilter,
            OnChange = onChangeFunctionName,
            OnDataBound = onDataBoundFunction,
            TagTemplateId = tagTemplateId,
            ItemTemplateId = itemTemplateId,
            AutoBind = autoBind
        };

        // Renders the project picker view.
        return html.Partial("~/Views/Partial/Projects/ProjectSelectControlView.cshtml", multiSelectVM);
    }

    /// <summary>
    /// Single-project form: a zero- or one-element list, with maxCount 1.
    /// </summary>
    public static IHtmlContent ProjectSelectControlPartial(this IHtmlHelper html, Guid? projectId, string controlId, string controlName = null, string dataFunctionName = "getEmptyData", string? dataFilter = null, string? onChangeFunctionName = null, string? onDataBoundFunction = null, string? tagTemplateId = null, string? itemTemplateId = null, bool autoBind = true)
        => html.ProjectSelectControlPartial(projectId is null ? new() : new() { projectId.Value }, controlId, controlName, 1, dataFunctionName, dataFilter, onChangeFunctionName, onDataBoundFunction, tagTemplateId, itemTemplateId, autoBind);

    /// <summary>
    /// Asset picker, with the same parameters and defaults as the product and project pickers.
    /// </summary>
    public static IHtmlContent AssetSelectControlPartial(this IHtmlHelper html, List<Guid> assetIds, string controlId, string controlName = null, int maxCount = 9999, string dataFunctionName = "getEmptyData", string? dataFilter = null, string? onChangeFunctionName = null, string? onDataBoundFunction = null, string? tagTemplateId = null, string? itemTemplateId = null, bool autoBind = true)
    {
        // Applies the same null handling for ids and name as the other pickers.
        var multiSelectVM = new AssetMultiSelectVM(controlId)
        {
            Values = assetIds ?? new List<Guid>(),
            ControlName = controlName ?? controlId,
            MaxCount = maxCount,
            AdditionalDataFunction = dataFunctionName,
            DataFilter = dataFilter,
            OnChange = onChangeFunctionName,
            OnDataBound = onDataBoundFunction,
            TagTemplateId = tagTemplateId,
            ItemTemplateId = itemTemplateId,
            AutoBind = autoBind
        };

        // Renders the asset picker view.
        return html.Partial("~/Views/Partial/Assets/AssetSelectControlView.cshtml", multiSelectVM);
    }

    /// <summary>
    /// Single-asset form that forwards positionally with maxCount 1.
    /// </summary>
    public static IHtmlContent AssetSelectControlPartial(this IHtmlHelper html, Guid? assetId, string controlId, string controlName = null, string dataFunctionName = "getEmptyData", string? dataFilter = null, string? onChangeFunctionName = null, string? onDataBoundFunction = null, string? tagTemplateId = null, string? itemTemplateId = null, bool autoBind = true)
        => html.AssetSelectControlPartial(assetId is null ? new() : new() { assetId.Value }, controlId, controlName, 1, dataFunctionName, dataFilter, onChangeFunctionName, onDataBoundFunction, tagTemplateId, itemTemplateId, autoBind);
    /// <summary>
    /// Organization picker. Like the user-group picker, it carries a dataTag, and its single-id
    /// overload forwards it.
    /// </summary>
    public static IHtmlContent OrganizationSelectControlPartial(this IHtmlHelper html, List<Guid> organizationIds, string controlId, string controlName = null, int maxCount = 9999, string dataFunctionName = "getEmptyData", string? dataFilter = null, string? onChangeFunctionName = null, string? onDataBoundFunction = null, string? tagTemplateId = null, string? itemTemplateId = null, bool autoBind = true, string? dataTag = null)
    {

        // A null organizationIds becomes an empty list, and a null controlName becomes controlId.
        var multiSelectVM = new OrganizationMultiSelectVM(controlId)
        {
            Values = organizationIds ?? new List<Guid>(),
            ControlName = controlName ?? controlId,
            MaxCount = maxCount,
            AdditionalDataFunction = dataFunctionName,
            DataFilter = dataFilter,
            OnChange = onChangeFunctionName,
            OnDataBound = onDataBoundFunction,
            TagTemplateId = tagTemplateId,
            ItemTemplateId = itemTemplateId,
            AutoBind = autoBind,
            DataTag = dataTag
        };

        // Renders the organization picker view.
        return html.Partial("~/Views/Partial/Organizations/OrganizationSelectControlView.cshtml", multiSelectVM);
    }

    /// <summary>
    /// Single-organization form. It passes dataTag through as the last argument, so both forms set
    /// DataTag the same way, with maxCount fixed to 1.
    /// </summary>
    public static IHtmlContent OrganizationSelectControlPartial(this IHtmlHelper html, Guid? organizationId, string controlId, string controlName = null, string dataFunctionName = "getEmptyData", string? dataFilter = null, string? onChangeFunctionName = null, string? onDataBoundFunction = null, string? tagTemplateId = null, string? itemTemplateId = null, bool autoBind = true, string? dataTag = null)
        => html.OrganizationSelectControlPartial(organizationId is null ? new() : new() { organizationId.Value }, controlId, controlName, 1, dataFunctionName, dataFilter, onChangeFunctionName, onDataBoundFunction, tagTemplateId, itemTemplateId, autoBind, dataTag);

    /// <summary>
    /// Renders a multi-select tree of organizational units. Unlike the pickers, it has no maximum
    /// count, data function, templates or autoBind. Only the selected ids, the control id and name,
    /// and an OnCheck handler name reach the view model.
    /// </summary>
    public static IHtmlContent OrganizationalUnitTreeViewMultiSelectControl(
        this IHtmlHelper html,
        List<Guid> ous,
        string controlId,
        string? controlName = null,
        string? onCheckFunctionName = null)
    {
        // A null ous becomes an empty collection through target-typed new(), which builds the type
        // that Values is declared with.
        var vm = new OrganizationalStructureTreeViewMultiSelectVM(controlId)
        {
            Values = ous ?? new(),
            ControlName = controlName ?? controlId,
            OnCheck = onCheckFunctionName
        };

        // Renders the organizational-structure tree view with the populated view model.
        return html.Partial("~/Views/Partial/OrganizationalStructures/OrganizationalStructureTreeViewMultiSelectView.cshtml", vm);
    }


    /// <summary>
    /// Renders a general multi-select tree whose settings come from
    /// MultiSelectTreeViewControlOptions. The options' controllerName and actionName are copied
    /// onto the view model. options must not be null, because its members are read when the view
    /// model is constructed.
    /// </summary>
    public static IHtmlContent MultiSelectTreeViewControl(
       this IHtmlHelper html,
       List<Guid> values,
       MultiSelectTreeViewControlOptions options)
    {
        // For example, options ("Categories", "GetTree", "catTree") with no controlName gives
        // ControlName "catTree" and OnCheck null. A null values list becomes an empty one.
        var vm = new MultiSelectTreeVM(options.controlId)
        {
            ControllerName = options.controllerName,
            ActionName = options.actionName,
            Values = values ?? new(),
            ControlName = options.controlName ?? options.controlId,
            OnCheck = options.onCheckFunctionName
        };

        // Renders the shared multi-select tree view.
        return html.Partial("~/Views/Partial/Others/MultiSelectTreeView.cshtml", vm);
    }


    /// <summary>
    /// Renders a single-value drop-down tree. value is stored exactly as given, so a null stays
    /// null on the view model. enabled comes from the options, and there is no OnCheck handler or
    /// list of values.
    /// </summary>
    public static IHtmlContent SingleSelectDropDownTreeControl(
       this IHtmlHelper html,
       Guid? value,
       SingleSelectDropDownTreeControlOptions options)
    {
        // ControlName falls back to controlId when the options carry no controlName, as in every
        // other helper here.
        var vm = new SingleSelectTreeVM(options.controlId)
        {
            ControllerName = options.controllerName,
            ActionName = options.actionName,
            Value = value,
            ControlName = options.controlName ?? options.controlId,
            Enabled = options.enabled,
        };

        // Renders the shared single-select tree view.
        return html.Partial("~/Views/Partial/Others/SingleSelectTreeView.cshtml", vm);
    }


    /// <summary>
    /// Rule definition picker. Unlike the others, dataFunctionName is declared string?, so a caller
    /// may pass null explicitly, and that null reaches AdditionalDataFunction unchanged.
    /// </summary>
    public static IHtmlContent RuleDefinitionSelectControlPartial(this IHtmlHelper html, List<Guid> ruleDefinitioinIds, string controlId, string controlName = null, int maxCount = 9999, string? dataFunctionName = "getEmptyData", string? dataFilter = null, string? onChangeFunctionName = null, string? onDataBoundFunction = null, string? tagTemplateId = null, string? itemTemplateId = null, bool autoBind = true)
    {
        // A null id list becomes an empty list, and a missing controlName becomes controlId.
        var multiSelectVM = new RuleDefinitionMultiSelectVM(controlId)
        {
            Values = ruleDefinitioinIds ?? new List<Guid>(),
            ControlName = controlName ?? controlId,
            MaxCount = maxCount,
            AdditionalDataFunction = dataFunctionName,
            DataFilter = dataFilter,
            OnChange = onChangeFunctionName,
            OnDataBound = onDataBoundFunction,
            TagTemplateId = tagTemplateId,
            ItemTemplateId = itemTemplateId,
            AutoBind = autoBind
        };

        // Renders the rule definition picker view.
        return html.Partial("~/Views/Partial/RuleDefinitions/RuleDefinitionSelectControlView.cshtml", multiSelectVM);
    }
}


/// <summary>
/// Options for MultiSelectTreeViewControl. As a positional record, its lower-case parameter names
/// become the property names read there, such as options.controlId. The first three values are
/// required. A null controlName makes the helper reuse controlId, and a null onCheckFunctionName
/// leaves OnCheck null.
/// </summary>
public record MultiSelectTreeViewControlOptions(
   string controllerName,
   string actionName,
   string controlId,
   string? controlName = null,
   string? onCheckFunctionName = null);
