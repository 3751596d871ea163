/*
 * Returns one network selected by its identification key, loaded through the repository's
 * GetAsyncByKeyWithDetails call and wrapped as a VNetworkDto DataAccessResult inside a
 * CommandResult.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.VM;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Virtualization;
using Pelbefen.Web.DTO.Virtualization.Queries;

namespace Pelbefen.BusinessLogic.Virtualization.QueryHandlers;

public class GetVNetworkByIdentificationKeyQueryHandler(DAOContext context, IMapper mapper) : GetQueryHandler<GetVNetworkByIdentificationKeyQuery, VNetwork>(context, mapper)
{
    protected override IReadDAORepository<VNetwork> GetReadDAORepository() => _context.VNetworkRepository;

    public override async Task<ICommandResult> Handle(GetVNetworkByIdentificationKeyQuery request, CancellationToken cancellationToken)
    {
        // The inherited lookup and GetReadDAORepository are bypassed; the repository call is
        // awaited inline and its result passed straight to the DataAccessResult constructor.
        return new CommandResult(new DataAccess.Core.Helpers.DataAccessResult<VNetworkDto>(await _context.VNetworkRepository.GetAsyncByKeyWithDetails(request.IdentificationKey)));
    }
}
