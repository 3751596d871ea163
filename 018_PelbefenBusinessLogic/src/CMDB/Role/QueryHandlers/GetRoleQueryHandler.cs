/*
 * Serves single-role reads by giving the inherited GetQueryHandler the context's Roles repository.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Roles;
using Pelbefen.Web.DTO.CMDB.Role.Queries;

namespace Pelbefen.BusinessLogic.CMDB.Role.QueryHandlers;

public class GetRoleQueryHandler : GetQueryHandler<GetRoleQuery, Domain.Entities.Roles.Role>
{
    public GetRoleQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override IReadDAORepository<Domain.Entities.Roles.Role> GetReadDAORepository() 
        => _context.Roles;
}
