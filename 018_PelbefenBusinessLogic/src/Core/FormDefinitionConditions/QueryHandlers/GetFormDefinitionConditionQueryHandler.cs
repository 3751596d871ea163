/*
 * Serves single form definition condition lookups. No Handle is overridden, so GetQueryHandler
 * does the work, with the FormDefinitionCondition repository as the read source.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Web.DTO.Core.FormDefinitionCondition.Queries;

namespace Pelbefen.BusinessLogic.Core.FormDefinitionConditions.QueryHandlers
{
    public class GetFormDefinitionConditionQueryHandler : GetQueryHandler<GetFormDefinitionConditionQuery,
        Domain.Entities.Forms.FormDefinitionCondition>
    {
        public GetFormDefinitionConditionQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }
        protected override IReadDAORepository<Domain.Entities.Forms.FormDefinitionCondition> GetReadDAORepository()
        {
            return _context.FormDefinitionCondition;
        }
    }
}
