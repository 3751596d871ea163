/*
 * Forwards a mobile agent's software scan, together with the scan-file path provider, to
 * AndroidAgentCommunicationService.PushSoftwareScan and reports only an outcome: OK when the push
 * completes, or InternalServerError with the exception message when it throws. Unlike the
 * hardware-scan and location handlers, the result carries no record id.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.AgentsInventory;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;
using Pelbefen.Domain.Entities.AgentsInventory.SoftwareScan;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.AgentsInventory.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.CommandHandlers
{
    public class MobileAgentSoftwareScanCommandHandler : CreateCommandHandler<MobileAgentSoftwareScanCommand, ScanSoftware>
    {
        private readonly DAOContext context;
        /// <summary>
        /// Held only to be passed on to PushSoftwareScan; this handler resolves no paths itself.
        /// </summary>
        private readonly IScanFilesPathProvider _scanFilesPathProvider;
        private readonly AndroidAgentCommunicationService agentCommunicationService;

        public MobileAgentSoftwareScanCommandHandler(DAOContext context, IMapper mapper, IScanFilesPathProvider scanFilesPathProvider, IServiceProvider serviceProvider, AndroidAgentCommunicationService agentCommunicationService)
            : base(context, mapper, serviceProvider)
        {
            this.context = context;
            _scanFilesPathProvider = scanFilesPathProvider;
            this.agentCommunicationService = agentCommunicationService;
        }

        protected override ICRUDDAORepository<ScanSoftware> GetCRUDDAORepository()
        {
            return _context.ScanSoftware;
        }

        public override async Task<ICommandResult> Handle(MobileAgentSoftwareScanCommand request, CancellationToken cancellationToken)
        {
            // Built empty and given its status in exactly one of the two branches below, so every
            // return path sets CommandStatus.
            var result = new CommandResult();
            try
            {
                await agentCommunicationService.PushSoftwareScan(request, _scanFilesPathProvider);
                result.CommandStatus = ResultStatus.OK;
            }
            catch (Exception ex)
            {
                result.CommandStatus = ResultStatus.InternalServerError;
                // The message is added with string.Empty as its first argument; the exception type
                // and stack trace are not kept in the result.
                result.AddErrorMessage(string.Empty, ex.Message);
                return result;
            }
            return result;
        }
    }
}
