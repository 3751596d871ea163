/*
 * Holds the list of tag ids used by the rule action that sets issue labels. The list is optional
 * and may be null or empty.
 */
using Pelbefen.Shared;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using Pelbefen.Web.Console.Models.Core.Tag;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition.HelpDesk;

public class SetJiraIssueLabelsParamsVM : BaseRuleActionParamsVM
{
    public override int ActionType => (int)RuleActionTypeEnum.SetJiraIssueLabels;

    [Display(Name = "Tags")]
    public List<Guid>? TagIds { get; set; }

    public override BaseRuleActionParamsVM FromJson(string value)
    {
        var result = JsonConvert.DeserializeObject<SetJiraIssueLabelsParamsVM>(value);
        return result;
    }

    /// <summary>
    /// Serializes the instance with default Newtonsoft settings, writing TagIds as a JSON array or
    /// as null.
    /// </summary>
    public override string ToJson()
    {
        return JsonConvert.SerializeObject(this);
    }
}
