/*
 * Rejects creating a contract whose number is already taken, answering with a Conflict result;
 * otherwise it hands the command to the shared create handler, which works through the contract
 * repository returned by GetCRUDDAORepository.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.CRUContract.Commands;

namespace Pelbefen.BusinessLogic.Core.CRUContracts.CommandHandlers;

public class CreateCRUContractCommandHandler : CreateCommandHandler<CreateCRUContractCommand, CRUContract>
{
    public CreateCRUContractCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override ICRUDDAORepository<CRUContract> GetCRUDDAORepository() => _context.CRUContractRepository;
    public override async Task<ICommandResult> Handle(CreateCRUContractCommand request, CancellationToken cancellationToken)
    {

        // The number check runs before base.Handle, so a duplicate number returns Conflict before
        // the base create logic is reached.
        if (await _context.CRUContractRepository.ExistsByNumber(request.Number))
            return new CommandResult(ResultStatus.Conflict);

        return await base.Handle(request, cancellationToken);

    }
}
