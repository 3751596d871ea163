/*
 * Handles single SLA condition queries entirely through the generic GetQueryHandler, whose only
 * customisation here is the repository it reads from.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.SLACondition.QueryHandlers
{
    public class GetSLAConditionQueryHandler : GetQueryHandler<GetSLAConditionQuery, Domain.Entities.HelpDesk.SLACondition>
    {
        public GetSLAConditionQueryHandler(DAOContext context, IMapper mapper)
            : base(context, mapper) { }

        /// <summary>
        /// The base handler looks up the condition in the repository returned here.
        /// </summary>
        protected override IReadDAORepository<Domain.Entities.HelpDesk.SLACondition> GetReadDAORepository()
        {
            return _context.SLAConditionRepository;
        }
    }
}
