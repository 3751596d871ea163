/*
 * Lists CI relation type form definitions. It passes the whole query to a dedicated
 * FormDefinitionRepository method and wraps the returned list in a CommandResult.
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
    public class GetCIRelationFormDefinitionListQueryHandler : GetListQueryHandler<
        GetCIRelationFormDefinitionListQuery,
        Domain.Entities.Forms.FormDefinition>
    {
        public GetCIRelationFormDefinitionListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }
        protected override IReadDAORepository<Domain.Entities.Forms.FormDefinition> GetReadDAORepository()
        {
            return _context.FormDefinitionRepository;
        }
        /// <summary>
        /// The override sends every request to GetAllCIRelationTypeFormDefinition. Any filtering or
        /// paging on the query is applied only as that repository method reads it.
        /// </summary>
        public override async Task<ICommandResult> Handle(GetCIRelationFormDefinitionListQuery request, CancellationToken cancellationToken)
        {
            var result = await _context.FormDefinitionRepository.GetAllCIRelationTypeFormDefinition(request);
            return new CommandResult(result);
        }
    }
}
