/*
 * Resolves the ITM agent id behind a business object. The object's type code picks which
 * repository to ask, and the answer is returned as a one-item list with an OK status; unknown type
 * codes give a null id rather than an error.
 */
using MediatR;
using Microsoft.Extensions.Configuration;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.AgentsInventory.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.QueryHandlers
{
    public class GetAllAvailableRDOptionsWithConnectionParametersQueryHandler : IRequestHandler<GetAllAvailableRDOptionsWithConnectionParametersQuery, ICommandResult>
    {
        private readonly DAOContext context;

        public GetAllAvailableRDOptionsWithConnectionParametersQueryHandler(DAOContext context,ICallingUserService userService)
        {
            this.context = context;
        }

        public async Task<ICommandResult> Handle(GetAllAvailableRDOptionsWithConnectionParametersQuery request, CancellationToken cancellationToken)
        {
            // A null id, whether from an unmatched type code or a lookup that found nothing, is
            // still returned inside the list with an OK status.
            var agentId =await GetITMAgentId(request.BusinessObjectType, request.BusinessObjectId);
            
            return new CommandResult()
            {
                Data = new List<int?> { agentId },
                CommandStatus = Utilities.ResultStatus.OK
            };
        }
        
        /// <summary>
        /// Maps a type code to one repository lookup: issues resolve through their author, assets
        /// and agents through their own repositories, and code 9 through the configuration item
        /// repository's asset-based method.
        /// </summary>
        private async Task<int?> GetITMAgentId(int businessObjectType,Guid businessObjectId)
        {
            switch (businessObjectType)
            {
                case 0://Issue
                    return await context.IssueRepository.GetIssueAuthorITMAgentId(businessObjectId);
                case 1://Asset
                    return await context.AssetRepository.GetITMAgentIdByAssetId(businessObjectId);
                case 9:
                    return await context.ConfigurationItemRepository.GetAssetITMAgentId(businessObjectId);
                case 49://Agent
                    return await context.AgentRepository.GetITMAgentId(businessObjectId);
                // Any other code, negative ones included, yields null without touching the
                // database.
                default:
                    return null;
            }
        }
    }
}
