/*
 * Rewrites the display order of every checklist item attached to one issue from a list of Id and
 * index pairs. All items are edited and then saved in one commit.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.IssueChecklistItem.Commands;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Core.IssueChecklistItem.CommandHandlers;

public class UpdateIssueChecklistItemOrderCommandHandler : IRequestHandler<UpdateIssueChecklistItemOrderCommand, ICommandResult>
{
    private readonly DAOContext context;

    public UpdateIssueChecklistItemOrderCommandHandler(DAOContext context)
    {
        this.context = context;
    }

    public async Task<ICommandResult> Handle(UpdateIssueChecklistItemOrderCommand request, CancellationToken cancellationToken)
    {
        // An empty DataQuery is passed, so no filter or paging is applied beyond the issue.
        var tasks = await context.IssueChecklistItemRepository.GetAllAssociatedWithIssue(request.IssueId, new Pelbefen.Utilities.DataQueries.DataQuery());
        foreach (var task in tasks.Data)
        {
            // The request's list is matched by Id, and the first match wins if an Id appears
            // twice. Items missing from the list get a null index. For example, with items 1, 2
            // and 3 and OrderedIds [{3,0},{1,1}], item 3 gets 0, item 1 gets 1 and item 2 gets
            // null.
            task.OrderIndex = request.OrderedIds.FirstOrDefault(x => x.Id == task.Id)?.OrderIndex;
            await context.IssueChecklistItemRepository.EditAsync(task);
        }

        await context.CommitAsync();

        return new CommandResult(request.IssueId);
    }
}
