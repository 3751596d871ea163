/*
 * Lists product form definitions. The whole query goes to a dedicated FormDefinitionRepository
 * method, and the returned list is wrapped in a CommandResult.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Web.DTO.Core.FormDefinition.Queries;
using System.Threading;

namespace Pelbefen.BusinessLogic.Core.FormDefinition.QueryHandlers
{
    public class GetProductFormDefinitionListQueryHandler : GetListQueryHandler<
        GetProductFormDefinitionListQuery,
        Domain.Entities.Forms.FormDefinition>
    {
        public GetProductFormDefinitionListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Domain.Entities.Forms.FormDefinition> GetReadDAORepository()
        {
            return _context.FormDefinitionRepository;
        }
        /// <summary>
        /// Every request goes to GetAllProductFormDefinition. Any filtering or paging the query
        /// holds applies only as that repository method interprets it.
        /// </summary>
        public override async Task<ICommandResult> Handle(GetProductFormDefinitionListQuery request, CancellationToken cancellationToken)
        {
            var result = await _context.FormDefinitionRepository.GetAllProductFormDefinition(request);
            return new CommandResult(result);
        }
    }
}
