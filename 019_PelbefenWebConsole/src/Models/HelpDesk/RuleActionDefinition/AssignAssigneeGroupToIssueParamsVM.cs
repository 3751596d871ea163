/*
 * Holds the settings of the rule action that assigns an assignee group to a ticket in one of three
 * ways: a fixed group, a mask, or groups related to a CI through relation types. When the JSON
 * names no assignment type, FromJson infers one from whichever field is filled.
 * ResetFieldsForAssignmentType then clears the fields of the other ways.
 */
using Pelbefen.Shared;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;


namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition;

public class AssignAssigneeGroupToIssueParamsVM : BaseRuleActionParamsVM
{
    public enum TypeOfAssignAssigneeGroupToIssue
    {
        SelectedAssigneeGroup = 0,
        AssigneeGroupMask = 1,
        GroupRelatedToCIByRelationType = 2,
    }

    [Display(Name = "Assignment type")]
    public TypeOfAssignAssigneeGroupToIssue? TypeOfAssignment { get; set; }

    [Display(Name = "Assign assignee group")]
    public Guid? AssigneeGroupId { get; set; }

    public bool AssignMyAssigneeGroup { get; set; }

    [Display(Name = "Assign assignee group by mask")]
    public string AssigneeGroupMask { get; set; }

    [Display(Name = "Group related to CI given relation")]
    public List<Guid> GroupRelatedToCIRelationTypeIds { get; set; }

    public override int ActionType
    {
        get { return (int)RuleActionTypeEnum.AssignAssigneeGroupToTicket; }
    }

    public AssignAssigneeGroupToIssueParamsVM()
    {
        TypeOfAssignment = TypeOfAssignAssigneeGroupToIssue.SelectedAssigneeGroup;
    }

    public override BaseRuleActionParamsVM FromJson(string value)
    {
        // Newtonsoft calls the parameterless constructor here, so a type missing from the JSON
        // comes back as SelectedAssigneeGroup. The object alone therefore cannot show it was
        // missing.
        var actionParams = JsonConvert.DeserializeObject<AssignAssigneeGroupToIssueParamsVM>(value);

        // The constructor default must not count as an explicit type when the JSON has none.
        if (JObject.Parse(value).GetValue(nameof(TypeOfAssignment), StringComparison.OrdinalIgnoreCase) == null)
        {
            actionParams.TypeOfAssignment = null;
        }

        if (actionParams.TypeOfAssignment.HasValue)
        {
            return actionParams;
        }

        // Inference order is a group id first, then a non-empty mask, then a non-empty
        // relation-type list. For example, JSON holding only AssigneeGroupMask yields the
        // AssigneeGroupMask type, and JSON holding none of the three falls back to
        // SelectedAssigneeGroup.
        if (actionParams.AssigneeGroupId.HasValue)
        {
            actionParams.TypeOfAssignment = TypeOfAssignAssigneeGroupToIssue.SelectedAssigneeGroup;
        }
        else if (!string.IsNullOrEmpty(actionParams.AssigneeGroupMask))
        {
            actionParams.TypeOfAssignment = TypeOfAssignAssigneeGroupToIssue.AssigneeGroupMask;
        }
        else if (actionParams.GroupRelatedToCIRelationTypeIds?.Any() == true)
        {
            actionParams.TypeOfAssignment = TypeOfAssignAssigneeGroupToIssue.GroupRelatedToCIByRelationType;
        }
        else
        {
            actionParams.TypeOfAssignment = TypeOfAssignAssigneeGroupToIssue.SelectedAssigneeGroup;
        }

        return actionParams;
    }

    /// <summary>
    /// Nulls the fields that the current TypeOfAssignment does not use and resets
    /// AssignMyAssigneeGroup in every case. With a null type, nothing else is cleared, so set the
    /// type before calling.
    /// </summary>
    public void ResetFieldsForAssignmentType()
    {
        AssignMyAssigneeGroup = false;

        switch (TypeOfAssignment)
        {
            case TypeOfAssignAssigneeGroupToIssue.SelectedAssigneeGroup:
                AssigneeGroupMask = null;
                GroupRelatedToCIRelationTypeIds = null;
                break;
            case TypeOfAssignAssigneeGroupToIssue.AssigneeGroupMask:
                AssigneeGroupId = null;
                GroupRelatedToCIRelationTypeIds = null;
                break;
            case TypeOfAssignAssigneeGroupToIssue.GroupRelatedToCIByRelationType:
                AssigneeGroupMask = null;
                AssigneeGroupId = null;
                break;
            default: break;
        }
    }
}
