/*
 * Chooses one of four FormDefinitionRepository list methods, depending on which optional filter
 * the query carries, and wraps the result in a CommandResult. The whole query object is passed to
 * every method, so its remaining settings still reach the repository.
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
    public class GetFormDefinitionListQueryHandler : GetListQueryHandler<GetFormDefinitionListQuery,
        Domain.Entities.Forms.FormDefinition>
    {
        public GetFormDefinitionListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Domain.Entities.Forms.FormDefinition> GetReadDAORepository()
        {
            return _context.FormDefinitionRepository;
        }
        public override async Task<ICommandResult> Handle(GetFormDefinitionListQuery request, CancellationToken cancellationToken)
        {
            // Filters are checked in a fixed order, and only the first one present is used. For
            // example, a query with both Module and FormDefinitionType set takes the Module
            // branch, and its type is ignored. IsWorkflowForm is tested only with HasValue, so
            // false routes here just as true does.
            if (request.IsWorkflowForm.HasValue)
            {
                var result = await _context.FormDefinitionRepository.GetAllWorkflowFormsAsync(request);
                return new CommandResult(result);
            }
            else if (request.Module.HasValue)
            {
                // BusinessObject is passed along as it is, whether or not it is set.
                var formsResult = await _context.FormDefinitionRepository.GetAllAsync(request.Module.Value, request.BusinessObject, request);
                return new CommandResult(formsResult);
            }
            else if (request.FormDefinitionType.HasValue)
            {
                var formsResult = await _context.FormDefinitionRepository.GetAllByType(request.FormDefinitionType.Value, request);
                return new CommandResult(formsResult);
            }
            else
            {
                // With no filter present, this returns the unfiltered list, still shaped by the
                // query object.
                var result = await _context.FormDefinitionRepository.GetAllAsync(request);
                return new CommandResult(result);
            }
        }
    }
}
