/*
 * Returns the list of unique CPU models held by the asset repository, wrapped in a command result.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.CMDB.Asset.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.Asset.QueryHandlers
{
    public class GetUniqueCpuModelListQueryHandler : IRequestHandler<GetUniqueCpuModelListQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly ICallingUserService userService;
        private readonly UserConditionalGroupService userConditionalGroupService;
        public GetUniqueCpuModelListQueryHandler(DAOContext context, ICallingUserService userService, UserConditionalGroupService userConditionalGroupService)
        {
            this.context = context;
            this.userService = userService;
            this.userConditionalGroupService = userConditionalGroupService;
        }

        public async Task<ICommandResult> Handle(GetUniqueCpuModelListQuery request, CancellationToken cancellationToken)
        {
            // No field of the request is read, and the stored user and conditional group services
            // are not consulted. The result therefore depends only on what GetUniqueCpuModelList
            // returns for this context, and it goes back wrapped in a CommandResult.
            return new CommandResult(await context.AssetRepository.GetUniqueCpuModelList());
        }
    }
}
