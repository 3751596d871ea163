/*
 * Returns lists of permissions by plugging the permissions repository into the shared list query
 * handler. The base class does the querying and mapping, and this class only chooses which
 * repository to read.
 */
#region Using Directives

using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Web.DTO.CMDB.Permission.Queries;
using Pelbefen.Web.DTO.Common.Commands;

#endregion

namespace Pelbefen.BusinessLogic.CMDB.Permission.QueryHandlers {
    public class GetPermissionsListQueryHandler : GetListQueryHandler<GetPermissionsListQuery, Domain.Entities.Permissions.Permission>, IRequestHandler<GetPermissionsListQuery, ICommandResult> {

 #region Constructors

        public GetPermissionsListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper) {
        }

        #endregion

        #region Private Methods

        protected override IReadDAORepository<Domain.Entities.Permissions.Permission> GetReadDAORepository() {
            // The base list handler reads through whatever repository this method returns.
            return _context.Permissions;
        }
        #endregion
    }
}
