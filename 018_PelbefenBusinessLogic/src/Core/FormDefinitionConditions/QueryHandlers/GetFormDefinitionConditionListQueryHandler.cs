/*
 * Lists form definition conditions. When the query names a form definition id, the list is
 * narrowed to the conditions associated with that form.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Web.DTO.Core.FormDefinitionCondition.Queries;
using System.Threading;

namespace Pelbefen.BusinessLogic.Core.FormDefinitionConditions.QueryHandlers
{
    public class GetFormDefinitionConditionListQueryHandler : GetListQueryHandler<GetFormDefinitionConditionListQuery,
        Domain.Entities.Forms.FormDefinitionCondition>
    {
        public GetFormDefinitionConditionListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Domain.Entities.Forms.FormDefinitionCondition> GetReadDAORepository()
        {
            return _context.FormDefinitionCondition;
        }
        public override async Task<ICommandResult> Handle(GetFormDefinitionConditionListQuery request, CancellationToken cancellationToken)
        {
            // With AssignedToFormDefinitionId set, the repository's association query runs with
            // the form id and the rest of the query. Without it, the inherited
            // GetListQueryHandler.Handle runs instead.
            if (request.AssignedToFormDefinitionId.HasValue)
            {
                var returnTask = await _context.FormDefinitionCondition.GetAllAssociatedWithForm(request.AssignedToFormDefinitionId.Value, request);
                return new CommandResult(returnTask);
            }
            return await base.Handle(request, cancellationToken);
        }
    }
}
