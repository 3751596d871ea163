/*
 * Serves the single network query through unchanged inherited GetQueryHandler behaviour, supplying
 * only the VNetwork repository it reads from.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.VM;
using Pelbefen.Web.DTO.Virtualization.Queries;

namespace Pelbefen.BusinessLogic.Virtualization.QueryHandlers;

public class GetVNetworkQueryHandler(DAOContext context, IMapper mapper) 
    : GetQueryHandler<GetVNetworkQuery, VNetwork>(context, mapper)
{
    protected override IReadDAORepository<VNetwork> GetReadDAORepository() => _context.VNetworkRepository;
}
