/*
 * Reads one user identity as a UserIdentityDto. It uses a special repository call when the caller
 * asks for role permissions and otherwise defers to the generic get handler.
 */
namespace Pelbefen.BusinessLogic.Core.UserIdentity.QueryHandlers
{
    using AutoMapper;
    using Pelbefen.BusinessLogic.Common.Handlers;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.DataAccess.Core.Repositories.Common;
    using Pelbefen.Domain.Entities.Organizations;
    using Pelbefen.Web.DTO.Common.Commands;
    using Pelbefen.Web.DTO.Core.UserIdentity;
    using Pelbefen.Web.DTO.Core.UserIdentity.Queries;
    using System.Threading;
    using System.Threading.Tasks;
    using Pelbefen.BusinessLogic.Common.Commands;
    using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
    using Pelbefen.Shared;
    using Pelbefen.DataAccess.Core.Helpers;

    public class GetUserIdentityQueryHandler : GetQueryHandler<GetUserIdentityQuery, Domain.Entities.Users.UserIdentity, UserIdentityDto>
    {
        public GetUserIdentityQueryHandler(DAOContext context, IMapper mapper)
            : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Domain.Entities.Users.UserIdentity> GetReadDAORepository()
        {
            return this._context.UserIdentityRepository;
        }

        public override async Task<ICommandResult> Handle(GetUserIdentityQuery request, CancellationToken cancellationToken)
        {
            // The null-conditional and ?? make a missing With list count as false, so a request
            // with no With goes to the base path. A With list containing RolePermission, even
            // beside other names, takes the permission path.
            if (request.With?.Contains("RolePermission") ?? false)
            {
                var withRolesAndPermissionsResult = await this._context.UserIdentityRepository.GetWithPermissionsAsync(request.Id);
                // Other With entries are not passed on here; only request.Id reaches
                // GetWithPermissionsAsync.
                return this.Convert(new CommandResult(withRolesAndPermissionsResult));
            }

            return await base.Handle(request, cancellationToken);
        }
    }
}
