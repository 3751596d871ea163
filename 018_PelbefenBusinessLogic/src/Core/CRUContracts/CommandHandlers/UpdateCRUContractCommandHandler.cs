/*
 * Updates a stored contract through the shared update handler, then replaces its parties and
 * changes as a whole. If ExistsByNumber reports true for the request's id and number, Conflict is
 * returned before anything is written. Otherwise, and only when the base update returns OK, the
 * existing party and change rows are deleted and committed. Every item in the request is then
 * added under a fresh id and committed.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.Shared;
using Pelbefen.Utilities;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.CRUContract;
using Pelbefen.Web.DTO.Core.CRUContract.Commands;

namespace Pelbefen.BusinessLogic.Core.CRUContracts.CommandHandlers;

public class UpdateCRUContractCommandHandler(DAOContext context, IMapper mapper) : UpdateCommandHandler<UpdateCRUContractCommand, CRUContract>(context, mapper)
{

    protected override ICRUDDAORepository<CRUContract> GetCRUDDAORepository()
    {
        return _context.CRUContractRepository;
    }

    public override async Task<ICommandResult> Handle(UpdateCRUContractCommand request, CancellationToken cancellationToken)
    {
        if (await _context.CRUContractRepository.ExistsByNumber(request.Id, request.Number) is true)
        {
            return new CommandResult(ResultStatus.Conflict);
        }
        var result = await base.Handle(request, cancellationToken);
        if (result.CommandStatus == ResultStatus.OK)
        {
            // The deletions are committed before the new rows are added, so the request's lists
            // fully replace the stored parties and changes.
            await _context.CRUContractParty.RemoveAll(request.Id);
            await _context.CRUContractChange.RemoveAll(request.Id);
            await _context.CommitAsync();
            foreach (var item in request.Changes)
            {
                item.CRUContractId = request.Id;
                // A new Guid per item discards any id sent in the request, so each party and
                // change is stored as a new row.
                item.Id = Guid.NewGuid();
                await _context.CRUContractChange.AddAsync(mapper.Map<CRUContractChange>(item));
            }
            foreach (var item in request.Parties)
            {
                item.CRUContractId = request.Id;
                item.Id = Guid.NewGuid();
                await _context.CRUContractParty.AddAsync(mapper.Map<CRUContractParty>(item));
            }
        }
        // Saves the added rows. This also runs when the base update did not return OK, and then
        // nothing has been queued here.
        await _context.CommitAsync();
        return result;
    }
}
