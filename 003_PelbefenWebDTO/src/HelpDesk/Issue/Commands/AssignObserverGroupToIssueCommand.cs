/*
 * Update command carrying both a single optional observer group id and a list of observer group
 * ids.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

public class AssignObserverGroupToIssueCommand : UpdateCommand
{
    public Guid? ObserverGroupId { get; set; }
    /// <summary>
    /// Has no initializer, so it stays null unless a caller sets it.
    /// </summary>
    public List<Guid> ObserverGroupIds { get; set; }
}
