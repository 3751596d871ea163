/*
 * Hands a Windows software scan command that carries a tenant id to
 * WindowsAgentCommunicationService.PushSoftwareScan, together with the scan files path provider.
 * The result has no payload. Its status is OK when the push completes, and InternalServerError
 * with the exception message added as an error when it throws. Handle does not use the
 * ScanSoftware repository returned for the base class.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.AgentsInventory;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory.SoftwareScan;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.AgentsInventory.SoftwareScan.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.BusinessLogic.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.SoftwareScan.CommandHandlers
{
    public class CreateSoftwareScanCommandHandler : CreateCommandHandler<CreateWindowsSoftwareScanCommandWithTenantId, ScanSoftware>
    {
        private readonly IScanFilesPathProvider _scanFilesPathProvider = null!;
        private readonly WindowsAgentCommunicationService agentCommunicationService;

        public CreateSoftwareScanCommandHandler(DAOContext context,
            IScanFilesPathProvider scanFilesPathProvider,
            IMapper mapper,
            WindowsAgentCommunicationService agentCommunicationService) : base(context, mapper)
        {
            _scanFilesPathProvider = scanFilesPathProvider;
            this.agentCommunicationService = agentCommunicationService;
        }

        protected override ICRUDDAORepository<ScanSoftware> GetCRUDDAORepository()
        {
            return _context.ScanSoftware;
        }

        public override async Task<ICommandResult> Handle(CreateWindowsSoftwareScanCommandWithTenantId request, CancellationToken cancellationToken)
        {
            // Created before the try so that both the success branch and the catch branch set
            // their status on the same object.
            CommandResult commandResult = new CommandResult();
            try
            {
                // The path provider is passed on rather than used here, so deciding where scan
                // files live is left to the service.
                await agentCommunicationService.PushSoftwareScan(request, _scanFilesPathProvider);

                commandResult.CommandStatus = ResultStatus.OK;
            }
            catch (Exception e)
            {
                commandResult.CommandStatus = ResultStatus.InternalServerError;
                // The exception message becomes an error entry on the result. The exception is not
                // rethrown or logged in this handler.
                commandResult.AddErrorMessage("", e.Message);
            }

            return commandResult;
        }
    }
}
