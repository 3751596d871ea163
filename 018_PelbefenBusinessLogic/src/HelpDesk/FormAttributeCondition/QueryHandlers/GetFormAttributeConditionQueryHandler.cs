/*
 * Fetches a single form-attribute condition through the generic GetQueryHandler, which reads from
 * the repository supplied here.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Web.DTO.Core.FormAttributeCondition.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.FormAttributeCondition.QueryHandlers;

public class GetFormAttributeConditionQueryHandler : GetQueryHandler<GetFormAttributeConditionQuery, Domain.Entities.Forms.FormAttributeCondition>
{
    public GetFormAttributeConditionQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    /// <summary>
    /// Returns the FormAttributeConditionRepository shared with the list, create and remove
    /// handlers.
    /// </summary>
    protected override IReadDAORepository<Domain.Entities.Forms.FormAttributeCondition> GetReadDAORepository()
    {
        return _context.FormAttributeConditionRepository;
    }
}
