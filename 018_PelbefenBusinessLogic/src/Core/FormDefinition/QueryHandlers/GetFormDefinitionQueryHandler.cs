/*
 * Serves single form definition lookups. No Handle is overridden, so GetQueryHandler does the
 * work, with FormDefinitionRepository as the read source.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Web.DTO.Core.FormDefinition.Queries;

namespace Pelbefen.BusinessLogic.Core.FormDefinition.QueryHandlers
{
    public class GetFormDefinitionQueryHandler : GetQueryHandler<GetFormDefinitionQuery, Domain.Entities.Forms.FormDefinition>
    {
        public GetFormDefinitionQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Domain.Entities.Forms.FormDefinition> GetReadDAORepository()
        {
            return _context.FormDefinitionRepository;
        }
    }
}
