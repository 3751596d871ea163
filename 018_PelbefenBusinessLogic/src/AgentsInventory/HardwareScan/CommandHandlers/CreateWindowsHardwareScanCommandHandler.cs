/*
 * Accepts a Windows hardware scan sent as a MediatR command and hands it, with the caller's
 * DralaDexId and a scan file path provider, to WindowsAgentCommunicationService.PushHardwareScan.
 * Success and failure are reported through a CommandResult rather than by exceptions. Any
 * exception thrown while reading the id or pushing the scan is caught and becomes an
 * InternalServerError status carrying the exception's message. GetCRUDDAORepository gives the
 * CreateCommandHandler base the ScanHardware repository, but Handle itself does not write through
 * it.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.AgentsInventory;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.HardwareScans.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.HardwareScan.CommandHandlers
{
    public class CreateWindowsHardwareScanCommandHandler :
        CreateCommandHandler<CreateWindowsHardwareScanCommand, ScanHardware>
    {
        private readonly IScanFilesPathProvider _scanFilesPathProvider;
        private readonly WindowsAgentCommunicationService agentCommunicationService;
        private readonly ICallingUserService callingUserService;

        public CreateWindowsHardwareScanCommandHandler(DAOContext context, IScanFilesPathProvider scanFilesPathProvider, WindowsAgentCommunicationService agentCommunicationService, ICallingUserService callingUserService, IMapper mapper) : base(context, mapper)
        {
            _scanFilesPathProvider = scanFilesPathProvider;
            this.agentCommunicationService = agentCommunicationService;
            this.callingUserService = callingUserService;
        }

        protected override ICRUDDAORepository<ScanHardware> GetCRUDDAORepository()
        {
            return _context.ScanHardware;
        }

        public async override Task<ICommandResult> Handle(CreateWindowsHardwareScanCommand request, CancellationToken cancellationToken)
        {
            CommandResult result = new ();

            try
            {
                // The caller must be inside a horizon. If DralaDexId is null, the forced
                // .Value throws, and the catch below turns that into a ServerError result.
                Guid dralaDexId = this.callingUserService.DralaDexId!.Value;
                
                await this.agentCommunicationService.PushHardwareScan(dralaDexId, request, this._scanFilesPathProvider);

                // Reached only when PushHardwareScan returns without throwing.
                result.CommandStatus = Utilities.ResultStatus.OK;
            }
            catch(Exception e)
            {
                result.CommandStatus = Utilities.ResultStatus.InternalServerError;
                // Only the exception's Message goes into the result; its type, stack trace and any
                // inner exceptions are dropped.
                result.AddErrorMessage("", e.Message);
            }

            // The result is returned on both paths, so callers must inspect CommandStatus rather
            // than wait for an exception.
            return result;
        }
    }
}
