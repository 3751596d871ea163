/*
 * Lists contracts for a grid by first asking UserConditionalGroupService for the access level to
 * contract definitions and then passing that level together with the grid query to the
 * repository's grid read.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.CRUContract.Queries;

namespace Pelbefen.BusinessLogic.Core.CRUContracts.QueryHandlers;

public class GetCRUContractInlineListQueryHandler : IRequestHandler<GetCRUContractInlineListQuery, ICommandResult>
{
    private readonly DAOContext _context;
    private readonly UserConditionalGroupService _conditionalService;
    public GetCRUContractInlineListQueryHandler(DAOContext context, UserConditionalGroupService conditionalService)
    {
        _context = context;
        _conditionalService = conditionalService;
    }

    public async Task<ICommandResult> Handle(GetCRUContractInlineListQuery request, CancellationToken cancellationToken)
    {

        // The levels must be fetched first, because the repository call takes them as its second
        // argument.
        var levels = await _conditionalService.GetCRUContractDefinitionDataAccessLevel();

        var items = await _context.CRUContractRepository.GetAllForGridAsync(request, levels);

        return new CommandResult(items);
            
    }
}
