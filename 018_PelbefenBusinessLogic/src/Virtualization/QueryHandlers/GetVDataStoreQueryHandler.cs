/*
 * Serves the single data store query with the inherited GetQueryHandler behaviour unchanged, only
 * supplying the VDataStore repository for it to read from.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.VM;
using Pelbefen.Web.DTO.Virtualization.Queries;

namespace Pelbefen.BusinessLogic.Virtualization.QueryHandlers;

public class GetVDataStoreQueryHandler(DAOContext context, IMapper mapper) 
    : GetQueryHandler<GetVDataStoreQuery, VDataStore>(context, mapper)
{
    protected override IReadDAORepository<VDataStore> GetReadDAORepository() => _context.VDataStoreRepository;
}
