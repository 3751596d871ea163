/*
 * Lists form definitions for asset CIs. It hands the whole query to a dedicated
 * FormDefinitionRepository method and wraps what comes back in a CommandResult.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormDefinition.Queries;
using System.Threading;

namespace Pelbefen.BusinessLogic.Core.FormDefinition.QueryHandlers
{
    public class GetAssetCIFormDefinitionListQueryHandler : GetListQueryHandler<GetAssetCIFormDefinitionListQuery,
        Domain.Entities.Forms.FormDefinition>
    {
        public GetAssetCIFormDefinitionListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Domain.Entities.Forms.FormDefinition> GetReadDAORepository()
        {
            return _context.FormDefinitionRepository;
        }
        /// <summary>
        /// Handle is overridden, so the list comes only from GetAllAssetCIFormDefinition. Whatever
        /// paging or filtering the query carries applies only as far as that method reads it.
        /// </summary>
        public override async Task<ICommandResult> Handle(GetAssetCIFormDefinitionListQuery request, CancellationToken cancellationToken)
        {
            var result = await _context.FormDefinitionRepository.GetAllAssetCIFormDefinition(request);
            return new CommandResult(result);
        }
    }
}
