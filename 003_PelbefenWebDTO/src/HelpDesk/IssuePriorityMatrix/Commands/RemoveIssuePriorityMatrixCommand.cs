/*
 * Delete request for a priority-matrix entry; no extra members.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.IssuePriorityMatrix.Commands;

public class RemoveIssuePriorityMatrixCommand : DeleteCommand
{
    
}
