/*
 * Lists form-attribute conditions. Without AssignedToFormAttributeId it uses the generic list
 * handler; with it, it returns only those the repository associates with that form attribute.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormAttributeCondition.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.FormAttributeCondition.QueryHandlers;

public class GetFormAttributeConditionListQueryHandler : GetListQueryHandler<GetFormAttributeConditionListQuery, Domain.Entities.Forms.FormAttributeCondition>
{
    public GetFormAttributeConditionListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    /// <summary>
    /// Used by the generic path taken when no form attribute id is given.
    /// </summary>
    protected override IReadDAORepository<Domain.Entities.Forms.FormAttributeCondition> GetReadDAORepository()
    {
        return _context.FormAttributeConditionRepository;
    }

    public override async Task<ICommandResult> Handle(GetFormAttributeConditionListQuery request, CancellationToken cancellationToken)
    {
        // The filtered branch bypasses base.Handle, passes the whole request to the repository
        // method, and wraps its result in a CommandResult.
        if (request.AssignedToFormAttributeId.HasValue)
            return new CommandResult(await _context.FormAttributeConditionRepository.GetAllAssociatedWithFormAttribute(request.AssignedToFormAttributeId.Value, request));

        return await base.Handle(request, cancellationToken);
    }
}
