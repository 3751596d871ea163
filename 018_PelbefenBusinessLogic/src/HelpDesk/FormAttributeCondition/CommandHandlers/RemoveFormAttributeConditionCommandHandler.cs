/*
 * Deletes form-attribute conditions through the generic DeleteCommandHandler; this class only
 * supplies the repository it works on.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.FormAttributeCondition.CommandHandlers;

public class RemoveFormAttributeConditionCommandHandler : DeleteCommandHandler<RemoveFormAttributeConditionCommand, Domain.Entities.Forms.FormAttributeCondition>
{
    public RemoveFormAttributeConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    /// <summary>
    /// Points the generic delete at the same FormAttributeConditionRepository that the create
    /// handlers insert into.
    /// </summary>
    protected override ICRUDDAORepository<Domain.Entities.Forms.FormAttributeCondition> GetCRUDDAORepository()
    {
        return _context.FormAttributeConditionRepository;
    }
}
