/*
 * Returns contract history rows for a grid, passing the incoming query straight to the history
 * repository and wrapping the result in a CommandResult.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.CRUContract.Queries;

namespace Pelbefen.BusinessLogic.Core.CRUContracts.QueryHandlers;

public class GetCRUContractHistoryInlineListQueryHandler : IRequestHandler<GetCRUContractHistoryInlineListQuery, ICommandResult>
{
    private readonly DAOContext _context;
    private readonly UserConditionalGroupService _conditionalService;
    public GetCRUContractHistoryInlineListQueryHandler(DAOContext context, UserConditionalGroupService conditionalService)
    {
        _context = context;
        _conditionalService = conditionalService;
    }

    public async Task<ICommandResult> Handle(GetCRUContractHistoryInlineListQuery request, CancellationToken cancellationToken)
    {

        // Unlike the contract list handler, no access levels are computed here; null is passed in
        // their place.
        var items = await _context.CRUContractHistory.GetAllForGridAsync(request, null);

        return new CommandResult(items);
            
    }
}
