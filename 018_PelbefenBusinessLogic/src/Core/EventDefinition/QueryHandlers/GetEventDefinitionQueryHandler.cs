/*
 * Fetches a single event definition through the generic GetQueryHandler; this class only supplies
 * the repository that the base class reads from.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Core.EventDefinition.Queries;

namespace Pelbefen.BusinessLogic.Core.EventDefinition.QueryHandlers
{
    public class GetEventDefinitionQueryHandler : GetQueryHandler<GetEventDefinitionQuery, Domain.Entities.Core.EventDefinition>
    {
        public GetEventDefinitionQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// This is the only override, so all lookup logic comes from the base class reading through
        /// the repository returned here.
        /// </summary>
        protected override IReadDAORepository<Domain.Entities.Core.EventDefinition> GetReadDAORepository()
        {
            return _context.EventDefinitionRepository;
        }
    }
}
