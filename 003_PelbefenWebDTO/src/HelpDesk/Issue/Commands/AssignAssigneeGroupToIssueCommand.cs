/*
 * Update command carrying an optional assignee group id, an optional assignee person id and an
 * AddNext flag that defaults to false.
 */
using Pelbefen.Web.DTO.Common.Commands;
namespace Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

public class AssignAssigneeGroupToIssueCommand : UpdateCommand
{
    public Guid? AssigneeGroupId { get; set; }
    public Guid? AssigneePersonId { get; set; }
    public bool AddNext { get; set; }
}
