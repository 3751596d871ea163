/*
 * Serves the event-definition list query by reading definitions filtered by the query's Module and
 * BusinessObject. Handle overrides the base list handler and calls the repository itself.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.EventDefinition.Queries;

namespace Pelbefen.BusinessLogic.Core.EventDefinition.QueryHandlers
{
    public class GetEventDefinitionListQueryHandler : GetListQueryHandler<GetEventDefinitionListQuery, Domain.Entities.Core.EventDefinition>
    {
        public GetEventDefinitionListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Gives the base GetListQueryHandler the event definition repository, the same one Handle
        /// below queries directly.
        /// </summary>
        protected override IReadDAORepository<Domain.Entities.Core.EventDefinition> GetReadDAORepository()
        {
            return _context.EventDefinitionRepository;
        }

        public override async Task<ICommandResult> Handle(GetEventDefinitionListQuery request, CancellationToken cancellationToken)
        {
            // Both filter values go straight to GetAll, and its result becomes the command
            // result's payload without any mapping.
            return new CommandResult(await _context.EventDefinitionRepository.GetAll(request.Module, request.BusinessObject));
        }
    }
}
