/*
 * Serves the role list query through the inherited GetListQueryHandler, reading from the Roles
 * repository. The class also declares IRequestHandler for GetRolesListQuery with an ICommandResult
 * response, and the inherited Handle answers it.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Roles;
using Pelbefen.Web.DTO.CMDB.Role.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.Role.QueryHandlers
{
    public class GetRolesListQueryHandler : GetListQueryHandler<GetRolesListQuery, Domain.Entities.Roles.Role>,
        IRequestHandler<GetRolesListQuery, ICommandResult>
    {
        public GetRolesListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Domain.Entities.Roles.Role> GetReadDAORepository() 
            => _context.Roles;
    }
}
