/*
 * Resolves an organization's identifier from an external key and returns it only when the current
 * user may read that organization. The repository lookup runs first, and the permission check runs
 * only when an identifier was found. An unknown key therefore skips the check and yields an OK
 * result whose list holds a single null.
 */
using MediatR;
using Microsoft.EntityFrameworkCore;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Organization.Queries;

namespace Pelbefen.BusinessLogic.Core.Organization.QueryHandlers
{
    public class GetOrganizationIdByExternalKeyQueryHandler : IRequestHandler<GetOrganizationIdByExternalKeyQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly DataPermissionService dataPermissionService;

        public GetOrganizationIdByExternalKeyQueryHandler(
            DAOContext context,
            DataPermissionService dataPermissionService)
        {
            this.context = context;
            this.dataPermissionService = dataPermissionService;
        }

        public async Task<ICommandResult> Handle(GetOrganizationIdByExternalKeyQuery request, CancellationToken cancellationToken)
        {
            var organizationId = await context.OrganizationsRepository.GetOrganizationIdByExternalKey(request.ExternalKey);
            // A found but unreadable organization returns Forbidden with no data, so its
            // identifier is never handed back.
            if (organizationId.HasValue && !await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Organization, organizationId.Value, AccessLevel.Read))
            {
                return new CommandResult(ResultStatus.Forbidden);
            }

            // Data is always a one-element list, null when nothing matched.
            return new CommandResult
            {
                Data = new List<Guid?> { organizationId },
                CommandStatus = ResultStatus.OK
            };
        }
    }
}
