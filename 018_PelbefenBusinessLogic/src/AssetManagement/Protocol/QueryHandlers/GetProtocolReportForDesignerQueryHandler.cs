/*
 * Builds the report layout of one protocol definition in one language for a report designer. It
 * implements the MediatR handler interface directly, with no generic base. A ProtocolService is
 * built for the requested protocol and language, its report is produced, and the report's resource
 * string is returned as the only data item.
 */
using FastReport;
using MediatR;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.Common.Protocols;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AssetManagement.Protocols;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.CMDB.Protocol.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AssetManagement.Protocol.QueryHandlers
{


    public class GetProtocolReportForDesignerQueryHandler : IRequestHandler<GetProtocolReportForDesignerQuery, ICommandResult>
    {
        /// <summary>
        /// Handed to ProtocolService on each request, together with the other four services.
        /// </summary>
        private readonly DAOContext context;
        private readonly ICallingUserService callingUserService;
        private readonly IServiceProvider serviceProvider;
        private readonly UserConditionalGroupService conditionalGroupServices;
        private readonly ILoggerFactory loggerFactory;

        public GetProtocolReportForDesignerQueryHandler(DAOContext context, 
            ICallingUserService callingUserService, 
            IServiceProvider serviceProvider, 
            UserConditionalGroupService conditionalGroupServices,
            ILoggerFactory loggerFactory)
        {
            this.context = context;
            this.callingUserService = callingUserService;
            this.serviceProvider = serviceProvider;
            this.conditionalGroupServices = conditionalGroupServices;
            this.loggerFactory = loggerFactory;
        }

        public async Task<ICommandResult> Handle(GetProtocolReportForDesignerQuery request, CancellationToken cancellationToken)
        {
            // The last three constructor arguments are null; only the protocol id and language
            // code come from the request.
            var protocol = new ProtocolService(context, callingUserService, serviceProvider, conditionalGroupServices, loggerFactory, request.ProtocolId, request.LanguageCode, null, null, null);

            // The FastReport Report object that GetReportToDesigner returns.
            Report report = await protocol.GetReportToDesigner();

            // Status is set to OK directly, and Data is a one-element list holding the report's
            // resource string.
            return new CommandResult() 
            {
                CommandStatus = ResultStatus.OK,
                Data = new List<string>() { report.ReportResourceString }
            };
        }

    }

}
