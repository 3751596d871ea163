/*
 * Generates protocol documents by delegating to a ProtocolService built for this request. The
 * service is built from the protocol id, language, object ids, person id and additional object
 * ids, together with the calling user, conditional group and logging services. The generated file
 * ids are returned as one comma-separated info message under the key "fileIds". Any exception from
 * building or running the service is caught and turned into a Conflict result carrying the
 * exception message, so failures reach the caller as a result rather than as a thrown exception.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.Common.Protocols;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AssetManagement.Protocols;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.CMDB.Protocol.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AssetManagement.Protocol.CommandHandelrs
{
    public class GenerateProtocolCommandHandler : CreateCommandHandler<GenerateProtocolCommand, ProtocolDefinition>
    {
        private readonly ICallingUserService callingUserService;
        private readonly UserConditionalGroupService conditionalGroupService;
        private readonly ILoggerFactory loggerFactory;

        /// <summary>
        /// serviceProvider is passed to the base constructor, and the serviceProvider used in
        /// Handle is not declared in this class, so it comes from the base handler.
        /// </summary>
        public GenerateProtocolCommandHandler(DAOContext context, ICallingUserService callingUserService, IServiceProvider serviceProvider, IMapper mapper, UserConditionalGroupService conditionalGroupService, ILoggerFactory loggerFactory) : base(context, mapper, serviceProvider)
        {
            this.callingUserService = callingUserService;
            this.conditionalGroupService = conditionalGroupService;
            this.loggerFactory = loggerFactory;
        }

        protected override ICRUDDAORepository<Domain.Entities.AssetManagement.Protocols.ProtocolDefinition> GetCRUDDAORepository()
        {
            return _context.ProtocolDefinitionRepository;
        }

        public override async Task<ICommandResult> Handle(GenerateProtocolCommand request, CancellationToken cancellationToken)
        {
            try
            {
                var protocolService = new ProtocolService(_context, callingUserService, serviceProvider, conditionalGroupService, loggerFactory, request.ProtocolId, request.LanguageCode, request.ObjectIds, request.PersonId, request.AdditionalObjectIds);
                var fileIds = await protocolService.Generate();
                var commandResult = new CommandResult();
                commandResult.CommandStatus = ResultStatus.OK;
                // For ids A, B and C the message value is "A,B,C"; an empty result gives an empty
                // string.
                commandResult.AddInfoMessage("fileIds", string.Join(",", fileIds));
                return commandResult;
            }
            catch (Exception e)
            {

                return new CommandResult(ResultStatus.Conflict, e.Message);
            }
        }
    }
}
