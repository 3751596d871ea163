/*
 * Parameter type with no properties and a parameterless constructor.
 */
namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

public class AISetIssueSubjectActionParams
{
    public AISetIssueSubjectActionParams()
    {
    }
}
