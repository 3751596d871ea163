/*
 * Serves list queries for SLA conditions. If the query names no SLA definition, it falls back to
 * the generic list handler over the SLA condition repository. Otherwise it asks that repository
 * for the conditions tied to the given definition, narrowed by the query's action type.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.SLACondition.QueryHandlers
{
    public class GetSLAConditionListQueryHandler : GetListQueryHandler<GetSLAConditionListQuery, Domain.Entities.HelpDesk.SLACondition>, IRequestHandler<GetSLAConditionListQuery, ICommandResult>
    {
        public GetSLAConditionListQueryHandler(DAOContext context, IMapper mapper)
            : base(context, mapper) { }

        /// <summary>
        /// The inherited list handling reads through whatever repository this returns.
        /// </summary>
        protected override IReadDAORepository<Domain.Entities.HelpDesk.SLACondition> GetReadDAORepository()
        {
            return _context.SLAConditionRepository;
        }

        public async override Task<ICommandResult> Handle(GetSLAConditionListQuery request, CancellationToken cancellationToken)
        {
            if (request.AssignedToSLADefinitionId == null)
            {
                return await base.Handle(request, cancellationToken);
            }

            // The cast to Guid cannot fail because the null case returned above. The request
            // itself goes along as the third argument, and the repository result is wrapped
            // without going through base.Handle.
            return new CommandResult(await _context.SLAConditionRepository.GetAllAssociatedWithSLADefinition((Guid)request.AssignedToSLADefinitionId, request.ActionType, request));
        }
    }
}
