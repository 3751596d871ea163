/*
 * Turns workflow node DTOs into localized label/value detail rows for a diagram, and fills form
 * names and people into node summaries. Both public methods convert DTOs to typed node view
 * models. They read public properties by reflection, keep those with a Display name, and map each
 * value to display strings through ValuesAsync. Guids resolve to names through lookup dictionaries
 * loaded from API clients. Catalogs such as forms or roles load once per instance and stay cached,
 * while persons and groups accumulate and fetch only unseen ids, so reusing one instance across
 * nodes avoids repeated requests.
 */
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.HelpDesk.Workflow;
using Pelbefen.Web.DTO.HelpDesk.Workflow;

namespace Pelbefen.Web.Console.Helpers;

public class WorkflowNodeDetailsBuilder
{
  private readonly ApiContext apiContext;
  private readonly HttpRequest request;
  private readonly IStringLocalizerFactory localizerFactory;
  private readonly IStringLocalizer pathLocalizer;
  private readonly IStringLocalizer<SharedResource> sharedLocalizer;
  private readonly IHtmlLocalizer<SharedResource> sharedHtmlLocalizer;
  /// <summary>
  /// Grows across calls through PersonsAsync, mapping person id to display value; groups below
  /// works the same way through GroupsAsync.
  /// </summary>
  private readonly Dictionary<Guid, string> persons = new Dictionary<Guid, string>();
  private readonly Dictionary<Guid, string> groups = new Dictionary<Guid, string>();
  /// <summary>
  /// Null means not yet loaded; once loaded, even an empty API reply stays cached as an empty
  /// dictionary and is not fetched again.
  /// </summary>
  private Dictionary<Guid, string>? forms;
  private Dictionary<Guid, string>? ruleActions;
  private Dictionary<Guid, string>? roles;
  private Dictionary<Guid, string>? relationTypes;
  private Dictionary<Guid, string>? contexts;
  private Dictionary<int, string>? actionTypes;

  public WorkflowNodeDetailsBuilder(
      ApiContext apiContext,
      HttpRequest request,
      IStringLocalizerFactory localizerFactory,
      string applicationName,
      IStringLocalizer<SharedResource> sharedLocalizer,
      IHtmlLocalizer<SharedResource> sharedHtmlLocalizer)
  {
    this.apiContext = apiContext;
    this.request = request;
    this.localizerFactory = localizerFactory;
    this.sharedLocalizer = sharedLocalizer;
    this.sharedHtmlLocalizer = sharedHtmlLocalizer;
    // Fixed texts such as "Not found" and the invoke-mode phrases come from this resource, looked
    // up under the given application name.
    pathLocalizer = localizerFactory.Create("Views.Workflows.Path", applicationName);
  }

  /// <summary>
  /// Rows come out in a fixed order: condition rows, action type, reflected node properties, then a
  /// People row last; the list may be empty.
  /// </summary>
  public async Task<List<WorkflowDiagramNodeDetailVM>> BuildAsync(WorkflowNodeDto dto, List<LanguageCode> languages)
  {
    List<WorkflowDiagramNodeDetailVM> result = new List<WorkflowDiagramNodeDetailVM>();
    WorkflowNodeVM node = WorkflowNodeVM.CreateFromDto(dto, languages);
    if (dto.Condition != null)
    {
      // The label comes from ConditionId's Display attribute, or the bare name if there is none;
      // AddPropertiesAsync skips ConditionId so it does not appear twice.
      Add(result, "ConditionId", LabelOf(node, "ConditionId"), dto.Condition.Name);
      if (dto.Condition.PeriodicCheckEnabled)
        result.Add(new WorkflowDiagramNodeDetailVM("PeriodicCheck", pathLocalizer["Periodic check"].Value, null));
      if (dto.Condition.PendingForExpectedResult)
        result.Add(new WorkflowDiagramNodeDetailVM("PendingForExpectedResult", pathLocalizer["Waits for expected result"].Value, null));
    }

    if (dto.RuleAction != null)
    {
      // An action code maps to the first translated name for that code; an unknown code gives
      // null, and Add then drops the row.
      Dictionary<int, string> actionTypesAsync = await ActionTypesAsync();
      Dictionary<int, string> dictionary = actionTypesAsync;
      Add(result, "ActionType", pathLocalizer["Action type"].Value,
          !dictionary.TryGetValue(dto.RuleAction.ActionCode, out string? text) ? null : text);
    }
    await AddPropertiesAsync(result, node);
    // Node types without a PersonParameters property give null here, PeopleAsync returns an empty
    // list, and no People row is added.
    WorkflowNodePersonParametersVM? personParameters =
        node.GetType().GetProperty("PersonParameters")?.GetValue(node) as WorkflowNodePersonParametersVM;
    List<string> peopleAsync = await PeopleAsync(personParameters, false);
    List<string> source = peopleAsync;
    if (source.Count > 0)
      result.Add(new WorkflowDiagramNodeDetailVM("People", PeopleLabel(node), source));
    return result;
  }

  public async Task FillSummaryNamesAsync(List<WorkflowDiagramNodeVM> nodes, List<WorkflowNodeDto> dtos,
                                          List<LanguageCode> languages)
  {
    // Keys are DTO ids as strings so they can be matched against diagram node ids; duplicate DTO
    // ids make ToDictionary throw.
    Dictionary<string, WorkflowNodeVM> typed = dtos.ToDictionary(x => x.Id.ToString(), x => WorkflowNodeVM.CreateFromDto(x, languages));
    List<WorkflowNodePersonParametersVM> list = typed.Values
                                                     .Select(PersonParametersOf)
                                                     .Where(x => x != null)
                                                     .ToList()!;
    // Fetching every person and group id in one batch up front lets the per-node PeopleAsync calls
    // below find most names already cached.
    await PreloadPeopleAsync(list.SelectMany(x => x.PersonIds ?? new List<Guid>()).Distinct().ToList(),
                             list.SelectMany(x => x.UserGroupIds ?? new List<Guid>()).Distinct().ToList());
    Dictionary<Guid, string> forms = await FormsAsync();
    // Diagram nodes without a summary or without a matching DTO are left untouched.
    foreach (WorkflowDiagramNodeVM nodeVm in nodes.Where(x => x.Summary != null && typed.ContainsKey(x.Id)))
    {
      WorkflowNodeVM node = typed[nodeVm.Id];
      // A stage action's FormId is checked first, then a form node's FormDefinitionId; other node
      // types get no form name set.
      Guid? nullable = (node as WorkflowNodeStageActionVM)?.FormId ?? (node as WorkflowNodeFormVM)?.FormDefinitionId;
      string? text;
      if (nullable.HasValue)
        nodeVm.Summary!.FormName = !forms.TryGetValue(nullable.Value, out text) ? pathLocalizer["Not found"].Value : text;
      List<string> peopleAsync = await PeopleAsync(PersonParametersOf(node), true);
      List<string> source = peopleAsync;
      // Two resolved groups become "A, B"; an empty list sets null rather than an empty string.
      nodeVm.Summary!.People = source.Count > 0 ? string.Join(", ", source) : null;
    }
  }

  private static WorkflowNodePersonParametersVM? PersonParametersOf(WorkflowNodeVM node) => node switch
  {
    WorkflowNodeApprovalVM workflowNodeApprovalVm => workflowNodeApprovalVm.PersonParameters,
    WorkflowNodeStageActionVM workflowNodeStageActionVm => workflowNodeStageActionVm.PersonParameters,
    WorkflowNodeFormVM workflowNodeFormVm => workflowNodeFormVm.PersonParameters,
    _ => null
  };

  /// <summary>
  /// Any node that is neither an approval nor a form node, such as a stage action, gets the default
  /// label.
  /// </summary>
  private string PeopleLabel(WorkflowNodeVM node) => node switch
  {
    WorkflowNodeApprovalVM => pathLocalizer["Approvers"].Value,
    WorkflowNodeFormVM => pathLocalizer["Filled in by"].Value,
    _ => pathLocalizer["Can be run by"].Value
  };

  private static void Add(List<WorkflowDiagramNodeDetailVM> result, string key, string label, string? value)
  {
    // Null, empty or whitespace values add no row at all.
    if (string.IsNullOrWhiteSpace(value)) return;
    result.Add(new WorkflowDiagramNodeDetailVM(key, label, new List<string>() { value }));
  }

  private string LabelOf(object model, string propertyName)
  {
    PropertyInfo? property = model.GetType().GetProperty(propertyName);
    DisplayAttribute? attribute = property?.GetCustomAttribute<DisplayAttribute>();
    // The Display name is a key into the localizer for the model's own type, not a literal label.
    return attribute?.Name == null
        ? propertyName
        : localizerFactory.Create(model.GetType())[attribute.Name].Value;
  }

  private async Task AddPropertiesAsync(List<WorkflowDiagramNodeDetailVM> result, WorkflowNodeVM node)
  {
    // With DeclaredOnly, properties inherited from a base type are not listed, only those declared
    // on the concrete node type.
    IStringLocalizer localizer = localizerFactory.Create(node.GetType());
    foreach (PropertyInfo property in node.GetType()
                                          .GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
    {
      DisplayAttribute? display = property.GetCustomAttribute<DisplayAttribute>();
      if (display?.Name == null || property.Name is "OrderIndex" or "ConditionId")
        continue;
      List<string>? values = await ValuesAsync(property.Name, property.GetValue(node));
      if (values == null) continue;
      result.Add(new WorkflowDiagramNodeDetailVM(property.Name, localizer[display.Name].Value, values));
    }
  }

  /// <summary>
  /// Returns null to omit the row, an empty list for a label-only row, or the strings to show.
  /// </summary>
  private async Task<List<string>?> ValuesAsync(string propertyName, object? value)
  {
    switch (value)
    {
      case null:
        return null;
      case bool boolean:
        // True gives a label-only row; false omits it.
        return boolean ? new List<string>() : null;
      case string text when !string.IsNullOrWhiteSpace(text):
        // Text starting with "{" or "[" after trimming is treated as structured data and omitted;
        // whitespace-only strings fall to the default case.
        return text.Trim().StartsWith("{") || text.Trim().StartsWith("[")
            ? null
            : new List<string>() { text.Trim() };
      case Guid id:
        return id == Guid.Empty ? null : await NamesAsync(propertyName, new List<Guid>() { id });
      // Only an exact List<Guid> matches here; other collection types reach the default case and
      // are omitted.
      case List<Guid> ids:
        return ids.Count == 0 ? null : await NamesAsync(propertyName, ids);
      case WorkflowNodeInvokeMode invokeMode:
        return new List<string>()
        {
          pathLocalizer[invokeMode == WorkflowNodeInvokeMode.Waiting ? "Waits for result" : "Does not wait for result"].Value
        };
      case int i:
        // An IssueAction number is shown as the text of the select item whose value matches it,
        // and omitted if none matches. Any other int, including 0, prints as digits.
        if (propertyName == "IssueAction")
        {
          SelectListItem? item = WorkflowIssueActions.GetItems(sharedHtmlLocalizer).FirstOrDefault(x => x.Value == i.ToString());
          return item == null ? null : new List<string>() { item.Text };
        }
        return new List<string>() { i.ToString() };
      default:
        return null;
    }
  }

  private async Task<List<string>?> NamesAsync(string propertyName, List<Guid> ids)
  {
    // The property name selects the lookup; names not listed give null, so such Guid properties
    // are omitted. Persons and groups fetch only the ids passed.
    Dictionary<Guid, string>? names = propertyName switch
    {
      "FormId" or "AcceptanceFormId" or "FormDefinitionId" or
          "RejectionFormId" => await FormsAsync(),
      "AcceptanceRuleActionIds" or "RejectionRuleActionIds" or
          "RuleActionId" => await RuleActionsAsync(),
      "PersonIds" => await PersonsAsync(ids),
      "UserGroupIds" => await GroupsAsync(ids),
      "ManagerRoleIds" => await RolesAsync(),
      "PersonsRelatedToCIRelationTypeIds" => await RelationTypesAsync(),
      "KnowledgeBasePostRelatedPersonContexts" => await ContextsAsync(),
      _ => null
    };
    // Ids [a, b] where only a is known give [name of a, "Not found"], keeping one entry per id in
    // order.
    return names == null ? null : ids.Select(id => names.TryGetValue(id, out string? name) ? name : pathLocalizer["Not found"].Value).ToList();
  }

  /// <summary>
  /// In short form only bool flags, PersonIds and UserGroupIds are kept, and bare values are
  /// output; ManagerParameter is skipped in both forms.
  /// </summary>
  private async Task<List<string>> PeopleAsync(WorkflowNodePersonParametersVM? parameters, bool shortForm)
  {
    List<string> result = new List<string>();
    if (parameters == null) return result;
    IStringLocalizer localizer = localizerFactory.Create(typeof(WorkflowNodePersonParametersVM));
    foreach (PropertyInfo property in typeof(WorkflowNodePersonParametersVM).GetProperties(BindingFlags.Public | BindingFlags.Instance |
             BindingFlags.DeclaredOnly))
    {
      DisplayAttribute? display = property.GetCustomAttribute<DisplayAttribute>();
      if (display?.Name == null || property.Name == nameof(WorkflowNodePersonParametersVM.ManagerParameter) ||
          shortForm && property.PropertyType != typeof(bool) && property.Name is not(nameof(WorkflowNodePersonParametersVM.PersonIds) or nameof(WorkflowNodePersonParametersVM.UserGroupIds)))
        continue;
      List<string>? values = await ValuesAsync(property.Name, property.GetValue(parameters));
      if (values == null) continue;
      string label = localizer[display.Name].Value;
      // A true flag adds just its label; person names are listed without a label; other values
      // become "Label: x, y". In short form every value is flattened into the list.
      if (values.Count == 0)
        result.Add(label);
      else if (shortForm || property.Name == nameof(WorkflowNodePersonParametersVM.PersonIds))
        result.AddRange(values);
      else
        result.Add(label + ": " + string.Join(", ", values));
    }
    return result;
  }

  private async Task PreloadPeopleAsync(List<Guid> personIds, List<Guid> groupIds)
  {
    await PersonsAsync(personIds);
    await GroupsAsync(groupIds);
  }

  private async Task<Dictionary<Guid, string>> PersonsAsync(List<Guid> ids)
  {
    // Ids the API does not return stay absent, show as "Not found", and are requested again on the
    // next call.
    List<Guid> list = ids.Where(x => !persons.ContainsKey(x)).ToList();
    if (list.Count > 0)
      (await apiContext.Persons.GetAllForList(request, list)).Content?.ForEach(x => persons[x.Id] = x.DisplayValue);
    return persons;
  }

  private async Task<Dictionary<Guid, string>> GroupsAsync(List<Guid> ids)
  {
    List<Guid> list = ids.Where(x => !groups.ContainsKey(x)).ToList();
    if (list.Count > 0)
      (await apiContext.UserGroupClient.GetAllForList(request, null, null, list)).Content?.ForEach(x => groups[x.Id] = x.DisplayValue ?? x.Name);
    return groups;
  }

  /// <summary>
  /// A null API reply counts as an empty list; duplicate form ids would make ToDictionary throw.
  /// </summary>
  private async Task<Dictionary<Guid, string>> FormsAsync() => forms ??= ((await apiContext.FormDefinition.GetAllForkflowFormsAsync(request)) ?? new()).ToDictionary(x => x.Id, x => x.Name);

  private async Task<Dictionary<Guid, string>> RuleActionsAsync() => ruleActions ??= ((await apiContext.RuleActionDefinitions.GetAllForModule(default(MHModule), null)) ?? new()).ToDictionary(x => x.Id, x => x.Name);

  /// <summary>
  /// Grouping by action code first means duplicate codes do not throw, and the first entry's
  /// translated name wins.
  /// </summary>
  private async Task<Dictionary<int, string>> ActionTypesAsync() => actionTypes ??= ((await apiContext.RuleActionTypes.GetAllForModule(default(MHModule), null)) ?? new()).GroupBy(x => x.ActionCode)
     .ToDictionary(x => x.Key, x => x.First().NameTranslated);

  private async Task<Dictionary<Guid, string>> RolesAsync() => roles ??= ((await apiContext.Roles.GetAllAsync()) ?? new()).ToDictionary(x => x.Id, x => x.Name);

  private async Task<Dictionary<Guid, string>> RelationTypesAsync() => relationTypes ??= ((await apiContext.CIRelationTypes.GetAllAsync()) ?? new()).ToDictionary(x => x.Id, x => x.NameTranslated);

  private async Task<Dictionary<Guid, string>> ContextsAsync()
  {
    if (contexts == null)
    {
      contexts = ((await apiContext.KnowledgeBasePostRelationContextClient.GetAllAsync()) ?? new()).ToDictionary(x => x.Id, x => sharedLocalizer[x.Name].Value);
      // An empty Guid maps to the localized "Author", so an empty context id resolves to that
      // label instead of "Not found".
      contexts[Guid.Empty] = sharedLocalizer["Author"].Value;
    }

    return contexts;
  }
}
