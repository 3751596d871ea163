/*
 * Holds the settings of the rule action that assigns persons to a ticket in one of four ways:
 * selected persons, persons related to a CI by relation type, a person relation in the ticket's
 * context, or persons related to the CI's organization by relation type. FromJson restores stored
 * JSON and infers a type when none is given. ResetFieldsForAssignmentType clears the fields of the
 * unused ways.
 */
using Pelbefen.Shared;
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Core.RuleActionDefinition.ActionParams;
using System.ComponentModel.DataAnnotations;


namespace Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition;

public class AssignPersonsToIssueParamsVM : BaseRuleActionParamsVM
{
    public enum TypeOfAssignPersonsToIssue
    {
        SelectedPersons = 0,
        PersonsRelatedToCIByRelationType = 1,
        IssuePersonRelationContext = 2,
        PersonsRelatedToCIOrganizationByRelationType = 3,
    }
    
    [Display(Name = "Assignment type")]
    public TypeOfAssignPersonsToIssue? TypeOfAssignment { get; set; }

    [Display(Name = "Persons")]
    public List<Guid> PersonIds { get; set; }

    public bool AssignMe { get; set; }

    [Display(Name = "Persons related to CI given relation")]
    public List<Guid> PersonsRelatedToCIRelationTypeIds { get; set; }

    [Display(Name = "Related person with ticket in context")]
    public int? IssuePersonRelationContext { get; set; }

    [Display(Name = "Assignment context")]
    public Guid? RelationContextId { get; set; }

    [Display(Name = "Persons related to CI organization given relation")]
    public List<Guid> PersonsRelatedToCIOrganizationRelationTypeIds { get; set; }

    public override int ActionType
    {
        get { return (int)RuleActionTypeEnum.AssignPersonsToTicket; }
    }

    public override BaseRuleActionParamsVM FromJson(string value)
    {
        // The code starts from a null type and populates the JSON into it, rather than
        // deserializing. This keeps a missing TypeOfAssignment null, because the constructor would
        // otherwise set SelectedPersons.
        var actionParams = new AssignPersonsToIssueParamsVM { TypeOfAssignment = null };
        JsonConvert.PopulateObject(value, actionParams);

        if (actionParams.TypeOfAssignment.HasValue)
        {
            return actionParams;
        }

        // Inference order is non-empty PersonIds, then a non-empty CI relation-type list, then any
        // IssuePersonRelationContext value, then a non-empty CI-organization relation-type list.
        // For example, an empty PersonIds array with IssuePersonRelationContext 0 yields
        // IssuePersonRelationContext, since only HasValue is checked. When nothing is set,
        // SelectedPersons is used.
        if (actionParams.PersonIds?.Any() == true)
        {
            actionParams.TypeOfAssignment = TypeOfAssignPersonsToIssue.SelectedPersons;
        }
        else if (actionParams.PersonsRelatedToCIRelationTypeIds?.Any() == true)
        {
            actionParams.TypeOfAssignment = TypeOfAssignPersonsToIssue.PersonsRelatedToCIByRelationType;
        }
        else if (actionParams.IssuePersonRelationContext.HasValue)
        {
            actionParams.TypeOfAssignment = TypeOfAssignPersonsToIssue.IssuePersonRelationContext;
        }
        else if (actionParams.PersonsRelatedToCIOrganizationRelationTypeIds?.Any() == true)
        {
            actionParams.TypeOfAssignment = TypeOfAssignPersonsToIssue.PersonsRelatedToCIOrganizationByRelationType;
        }
        else
        {
            actionParams.TypeOfAssignment = TypeOfAssignPersonsToIssue.SelectedPersons;
        }

        return actionParams;
    }

    public AssignPersonsToIssueParamsVM()
    {
        TypeOfAssignment = TypeOfAssignPersonsToIssue.SelectedPersons;
    }

    /// <summary>
    /// Nulls the fields of every way except the current TypeOfAssignment. AssignMe is cleared
    /// whenever persons are not chosen directly and kept for SelectedPersons. A null type leaves
    /// all fields unchanged.
    /// </summary>
    public void ResetFieldsForAssignmentType()
    {
        switch (TypeOfAssignment)
        {
            case TypeOfAssignPersonsToIssue.SelectedPersons:
                PersonsRelatedToCIRelationTypeIds = null;
                IssuePersonRelationContext = null;
                PersonsRelatedToCIOrganizationRelationTypeIds = null;
                break;
            case TypeOfAssignPersonsToIssue.PersonsRelatedToCIByRelationType:
                PersonIds = null;
                AssignMe = false;
                IssuePersonRelationContext = null;
                PersonsRelatedToCIOrganizationRelationTypeIds = null;
                break;
            case TypeOfAssignPersonsToIssue.IssuePersonRelationContext:
                PersonIds = null;
                AssignMe = false;
                PersonsRelatedToCIRelationTypeIds = null;
                PersonsRelatedToCIOrganizationRelationTypeIds = null;
                break;
            case TypeOfAssignPersonsToIssue.PersonsRelatedToCIOrganizationByRelationType:
                PersonIds = null;
                AssignMe = false;
                PersonsRelatedToCIRelationTypeIds = null;
                IssuePersonRelationContext = null;
                break;
            default: break;
        }
    }
}
