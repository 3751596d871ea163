/*
 * Holds the settings of a rule action that adds a Redmine time entry: issue, activity and hours as
 * required strings, plus a list of field mappings. FromJson rebuilds an instance from stored JSON.
 * The two dropdown lists are excluded from JSON, so InitializeAsync must run after deserialization
 * and before a view renders them.
 */
using Pelbefen.Shared;
using Microsoft.AspNetCore.Mvc.Rendering;
using Newtonsoft.Json;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition;

public class AddRedmineTimeEntryParamsVM : BaseRuleActionParamsVM
{
    public override int ActionType => (int)RuleActionTypeEnum.AddRedmineTimeEntry;

    [Display(Name = "Issue")]
    [Required]
    public string IssueId { get; set; }

    [Display(Name = "Activity type")]
    [Required]
    public string ActivityId { get; set; }

    [Display(Name = "Hours")]
    [Required]
    public string Hours { get; set; }

    public List<RedmineToIssueFiledMappingVM> FieldMapping { get; set; } = [];

    [JsonIgnore]
    public SelectList AvalaibleIssueAttributes { get; set; }

    [JsonIgnore]
    public SelectList AvalaibleCustomAttributes { get; set; }

    public AddRedmineTimeEntryParamsVM() { }

    public override BaseRuleActionParamsVM FromJson(string value)
    {
        return JsonConvert.DeserializeObject<AddRedmineTimeEntryParamsVM>(value);
    }

    public async Task InitializeAsync(ApiContext apiContext)
    {
        var issueAttributes = await apiContext.CachedAttributeDefinitions.GetAllAsync();
        AvalaibleIssueAttributes = new SelectList(issueAttributes, "Id", "Name");

        var customAttributes = (await apiContext.Redmine.GetAllCustomFields())?.Content;
        // A null custom-field response falls back to an empty array, so the SelectList can still
        // be built. Its keys are lowercase id and name, unlike the Id and Name used for issue
        // attributes.
        AvalaibleCustomAttributes = new SelectList((System.Collections.IEnumerable)customAttributes ?? Array.Empty<object>(), "id", "name");
    }
}
