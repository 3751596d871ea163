/*
 * Serves the single custom attribute query through the inherited GetQueryHandler logic; the only
 * thing this class adds is pointing that logic at the VCustomAttribute repository.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.VM;
using Pelbefen.Web.DTO.Virtualization.Queries;

namespace Pelbefen.BusinessLogic.Virtualization.QueryHandlers;

public class GetVCustomAttributeQueryHandler(DAOContext context, IMapper mapper) 
    : GetQueryHandler<GetVCustomAttributeQuery, VCustomAttribute>(context, mapper)
{
    protected override IReadDAORepository<VCustomAttribute> GetReadDAORepository() => _context.VCustomAttributeRepository;
}
