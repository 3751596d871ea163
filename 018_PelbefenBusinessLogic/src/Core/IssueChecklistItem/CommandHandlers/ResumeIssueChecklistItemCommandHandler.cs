/*
 * Reopens a checklist item by clearing both completion fields, which undoes what the close handler
 * sets. A missing Id yields NotFound with an empty message. Otherwise the item is saved and its Id
 * returned.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.IssueChecklistItem.Commands;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Core.IssueChecklistItem.CommandHandlers;

public class ResumeIssueChecklistItemCommandHandler : UpdateCommandHandler<ResumeIssueChecklistItemCommand, Domain.Entities.IssueChecklistItems.IssueChecklistItem>
{
    public ResumeIssueChecklistItemCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override ICRUDDAORepository<Domain.Entities.IssueChecklistItems.IssueChecklistItem> GetCRUDDAORepository()
    {
        return _context.IssueChecklistItemRepository;
    }

    public override async Task<ICommandResult> Handle(ResumeIssueChecklistItemCommand request, CancellationToken cancellationToken)
    {
        // Same lookup as the close handler: take the first entry of Data, or null if nothing
        // matched.
        var getTask = await _context.IssueChecklistItemRepository.GetAsync(request.Id);
        var task = getTask.Data.FirstOrDefault();
        if (task is null)
        {
            return new CommandResult(Pelbefen.Utilities.ResultStatus.NotFound, "");
        }

        // Both fields are cleared together, so an item never keeps a completer without a
        // completion date. Resuming an item that is already open just writes nulls again and still
        // succeeds.
        task.CompletedDate = null;
        task.CompletedById = null;

        await _context.IssueChecklistItemRepository.EditAsync(task);

        await _context.CommitAsync();

        return new CommandResult(task.Id);
    }
}
