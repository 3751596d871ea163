/*
 * Handles single-diagram queries on top of the generic get-query base handler. It overrides the
 * base Handle so that the diagram repository's GetAsync produces the result directly, and the
 * repository hook still points at the same diagram repository.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.ConfigurationItem.QueryHandlers
{
    public class GetConfigurationItemDiagramQueryHandler : GetQueryHandler<GetConfigurationItemDiagramQuery, Domain.Entities.CMDB.ConfigurationItems.ConfigurationItemDiagram, ConfigurationItemDiagramDto>
    {
        public GetConfigurationItemDiagramQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItemDiagram> GetReadDAORepository()
        {
            return _context.ConfigurationItemDiagramRepository;
        }

        /// <summary>
        /// The request is passed whole to GetAsync alongside its id. The result is therefore
        /// whatever that repository call returns, not something produced by the base handler's own
        /// flow.
        /// </summary>
        public async override Task<ICommandResult> Handle(GetConfigurationItemDiagramQuery request, CancellationToken cancellationToken)
        {
            return new CommandResult(await _context.ConfigurationItemDiagramRepository.GetAsync(request.Id, request));

        }
    }
}
