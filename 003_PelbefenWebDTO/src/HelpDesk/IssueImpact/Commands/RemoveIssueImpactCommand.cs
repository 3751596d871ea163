/*
 * Delete request for an issue impact; adds nothing to DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.IssueImpact.Commands;

public class RemoveIssueImpactCommand : DeleteCommand
{
    
}
