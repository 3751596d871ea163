/*
 * Query handler for single Permission records. It adds no logic of its own and only tells the
 * inherited GetQueryHandler which repository to read from, the Permissions repository of the
 * shared data context.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.CMDB.Permission.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.Permission.QueryHandlers
{
    public class GetPermissionQueryHandler(DAOContext context, IMapper mapper)
        : GetQueryHandler<GetPermissionQuery, Domain.Entities.Permissions.Permission>(context, mapper)
    {
        protected override IReadDAORepository<Domain.Entities.Permissions.Permission> GetReadDAORepository()
        {
            return _context.Permissions;
        }
    }
}
