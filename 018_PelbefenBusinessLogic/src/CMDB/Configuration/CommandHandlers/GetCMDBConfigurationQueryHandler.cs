/*
 * Reads the CMDB configuration settings and returns them as a single DTO in a successful command
 * result. Only the general section is filled, and it holds one flag: whether a person inherits
 * access-permission relations from their user groups.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;

using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.CMDB.Configuration;
using Pelbefen.Web.DTO.CMDB.Configuration.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.Configuration.CommandHandlers
{
    public class GetCMDBConfigurationQueryHandler : IRequestHandler<GetCMDBConfigurationQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly ICallingUserService callingUserService;

        public GetCMDBConfigurationQueryHandler(DAOContext context, ICallingUserService callingUserService)
        {
            this.context = context;
            this.callingUserService = callingUserService;
        }

        public async Task<ICommandResult> Handle(GetCMDBConfigurationQuery request, CancellationToken cancellationToken)
        {

            // The DTO is built section by section, so any new setting needs its own assignment
            // here.
            var result = new CMDBConfigurationDto();

            // The flag is read from the stored configuration under its key, with false supplied as
            // the fallback value.
            result.General = new CMDBConfigurationGeneralDto
            {
                InheritingAccessPermissionRelationsForPersonFromUserGroupsEnabled = await context.Configuration.GetBoolValue(ConfigurationKey.InheritingAccessPermissionRelationsForPersonFromUserGroupsEnabled, false),

            };

            // The single DTO is wrapped in a one-element list so the result has the same list
            // shape as other query results.
            return new CommandResult()
            {
                Data = new List<CMDBConfigurationDto>() { result },
                CommandStatus = ResultStatus.OK
            };

        }
    }
}
