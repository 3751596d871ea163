/*
 * Forwards a file scan from a mobile device, with the scan-file path provider, to
 * AndroidAgentCommunicationService.PushFileScan and reports OK or, when the push throws,
 * InternalServerError with the exception message. It implements MediatR's IRequestHandler directly
 * rather than a project base handler, so it needs no DAOContext or mapper.
 */
using System;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Services.AgentsInventory;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.AgentsInventory.Commands;
using Pelbefen.Web.DTO.Common.Commands;


namespace Pelbefen.BusinessLogic.AgentsInventory.CommandHandlers
{
    public class MobileDeviceFileScanCommandHandler : IRequestHandler<MobileDeviceFileScanCommand, object>
    {

        private readonly IScanFilesPathProvider _scanFilesPathProvider;
        private readonly AndroidAgentCommunicationService agentCommunicationService;

        public MobileDeviceFileScanCommandHandler(IScanFilesPathProvider scanFilesPathProvider, AndroidAgentCommunicationService agentCommunicationService)
        {
            _scanFilesPathProvider = scanFilesPathProvider;
            this.agentCommunicationService = agentCommunicationService;

        }

        /// <summary>
        /// Declared to return object, so MediatR callers receive the CommandResult typed as object
        /// and must cast it to read the status.
        /// </summary>
        public async Task<object> Handle(MobileDeviceFileScanCommand request, CancellationToken cancellationToken)
        {
            var result = new CommandResult();
            try
            {
                await agentCommunicationService.PushFileScan(request, _scanFilesPathProvider);
                result.CommandStatus = ResultStatus.OK;

            }
            catch (Exception ex)
            {
                result.CommandStatus = ResultStatus.InternalServerError;
                // Only ex.Message is kept, added with an empty first argument.
                result.AddErrorMessage(string.Empty, ex.Message);
                return result;
            }
            return result;

        }
    }
}
