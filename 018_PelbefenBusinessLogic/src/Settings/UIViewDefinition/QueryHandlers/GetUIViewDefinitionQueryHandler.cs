/*
 * Fetches a single UI view definition by pointing the generic GetQueryHandler at the
 * UIViewDefinition repository. Loading and mapping are done by that base class, which calls
 * GetReadDAORepository to find where to read.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.UserConfiguration;
using Pelbefen.Web.DTO.Settings.UIViewDefinition.Queries;

namespace Pelbefen.BusinessLogic.Settings.UIViewDefinition.QueryHandlers
{
    public class GetUIViewDefinitionQueryHandler : GetQueryHandler<GetUIViewDefinitionQuery, Domain.Entities.UserConfiguration.UIViewDefinition>
    {
        public GetUIViewDefinitionQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Domain.Entities.UserConfiguration.UIViewDefinition> GetReadDAORepository()
        {
            return _context.UIViewDefinition;
        }
    }
}
