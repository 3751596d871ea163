/*
 * Lists protocol definitions for the requested data types. Printout access levels are loaded and
 * passed to the repository only when the Document type is among them, so other types are queried
 * without that restriction list.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AssetManagement.Protocols;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Web.DTO.CMDB.Protocol.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AssetManagement.Protocol.QueryHandlers
{
    public class GetProtocolDefinitionListQueryHandler : GetListQueryHandler<GetProtocolDefinitionListQuery, ProtocolDefinition>
    {
        /// <summary>
        /// Source of the printout access levels used for Document definitions.
        /// </summary>
        private readonly UserConditionalGroupService conditionalGroupService;

        public GetProtocolDefinitionListQueryHandler(DAOContext context, IMapper mapper, UserConditionalGroupService conditionalGroupService) : base(context, mapper)
        {
            this.conditionalGroupService = conditionalGroupService;
        }

        protected override IReadDAORepository<ProtocolDefinition> GetReadDAORepository()
        {
            return _context.ProtocolDefinitionRepository;
        }

        public override async Task<ICommandResult> Handle(GetProtocolDefinitionListQuery request, CancellationToken cancellationToken)
        {
            // Stays null unless Document is requested; a null ProtocolDataTypes also leaves it
            // null.
            List<PrintoutDataAccessLevel> accessLevel = null;

            if (request.ProtocolDataTypes?.Contains(ProtocolDataType.Document) == true)
            {
                accessLevel = await conditionalGroupService.GetPrintoutDataAccessLevel();
            }

            // The request itself goes in alongside the type list and the access levels, which may
            // be null.
            var results = await _context.ProtocolDefinitionRepository.GetAllForDataTypeAsync(request, request.ProtocolDataTypes, accessLevel);

            return new CommandResult(results);
        }

    }
}
