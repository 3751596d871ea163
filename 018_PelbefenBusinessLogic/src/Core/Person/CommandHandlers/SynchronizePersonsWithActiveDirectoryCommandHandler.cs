/*
 * Synchronizes one organization unit with a directory service. It first checks write access to the
 * organization and returns a Forbidden command result if access is denied. Otherwise it runs the
 * directory synchronization for the requested unit and configuration. When a configuration flag is
 * on, it then runs a second user synchronization. The caller gets the directory synchronization's
 * boolean.
 */
using Pelbefen.BusinessLogic.Core.Services;
using Microsoft.Extensions.Logging;
using MediatR;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Core.Organization.Commands;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Utilities;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Core.Person.CommandHandlers
{
    // Revised: 2025-09-30 - Added dataPermissionService for ownership validation
    public class SynchronizePersonsWithActiveDirectoryCommandHandler : IRequestHandler<SynchronizeOrganizationWithActiveDirectoryCommand, object>
    {
        private readonly DAOContext context;
        private readonly ILogger<DirectoryServiceSynchronizationService> logger;
        private readonly ICallingUserService userService;
        private readonly IServiceProvider serviceProvider;
        private readonly DataPermissionService dataPermissionService;

        public SynchronizePersonsWithActiveDirectoryCommandHandler(DAOContext context, ILogger<DirectoryServiceSynchronizationService> logger,
            IServiceProvider serviceProvider, DataPermissionService dataPermissionService)
        {
            this.context = context;
            this.logger = logger;
            // GetService returns null when ICallingUserService is not registered, and that value
            // is passed on to the second synchronization.
            userService = serviceProvider.GetService<ICallingUserService>();
            this.serviceProvider = serviceProvider;
            this.dataPermissionService = dataPermissionService;
        }

        /// <inheritdoc />
        public async Task<object> Handle(SynchronizeOrganizationWithActiveDirectoryCommand request, CancellationToken cancellationToken)
        {
            // Revised: 2025-09-30_01 - Added organization ownership validation
            var hasOrganizationAccess = await dataPermissionService.IsAccessibleAsync(
                BusinessObjectType.Organization,
                request.OrganizationUnitId,
                AccessLevel.Write);

            // Because the return type is object, callers receive either a CommandResult on denial
            // or a bool on success, and must handle both.
            if (!hasOrganizationAccess)
            {
                return new CommandResult
                {
                    CommandStatus = ResultStatus.Forbidden
                };
            }

            // A new service is built on each call and shares this handler's context, logger and
            // provider.
            bool success = await new DirectoryServiceSynchronizationService(context, logger, serviceProvider)
                .SynchronizeOrganization(request.OrganizationUnitId, request.ADSynchronizationConfigurationId);

            var redmineSynchronizationKey = await context.Configuration.GetValueByKey(ConfigurationKey.IsRedmineUsersSynchronizationOn);
            // Only the exact string "1" enables the second pass. Any other value, including null,
            // skips it.
            if (redmineSynchronizationKey == "1")
            {
                await new RedmineUsersSynchronizationService(context, logger, userService).Synchronize();
            }

            // Only the directory synchronization's outcome is returned. The second pass affects
            // nothing here.
            return success;
        }
    }
}
