/*
 * Looks up one data store by its identification key with a repository call that loads it together
 * with its device backing, and returns it as a VDataStoreDto inside a DataAccessResult and a
 * CommandResult.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.VM;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Virtualization;
using Pelbefen.Web.DTO.Virtualization.Queries;

namespace Pelbefen.BusinessLogic.Virtualization.QueryHandlers;

public class GetVDataStoreByIdentificationKeyQueryHandler(DAOContext context, IMapper mapper) 
    : GetQueryHandler<GetVDataStoreByIdentificationKeyQuery, VDataStore>(context, mapper)
{
    protected override IReadDAORepository<VDataStore> GetReadDAORepository() => _context.VDataStoreRepository;

    public override async Task<ICommandResult> Handle(GetVDataStoreByIdentificationKeyQuery request, CancellationToken cancellationToken)
    {
        // Handle goes straight to the data store repository on the context rather than through
        // GetReadDAORepository or the base Handle.
        var dsData = await _context.VDataStoreRepository.GetAsyncByKeyWithDeviceBacking(request.IdentificationKey);
        var dao = new DataAccessResult<VDataStoreDto>(dsData);
        return new CommandResult(dao);
    }
}
