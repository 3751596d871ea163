/*
 * Looks up a category's code by the query's ServiceCategoryId and returns it inside a one-element
 * list of nullable Guids.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.ServiceCategory.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.ServiceCategory.QueryHandlers;

/// <summary>
/// Returns the code of a category looked up by id.
/// </summary>
public class GetServiceCategoryCodeByCategoryIdQueryHandler : IRequestHandler<GetServiceCategoryCodeByCategoryIdQuery, ICommandResult>
{
    private readonly DAOContext context;

    public GetServiceCategoryCodeByCategoryIdQueryHandler(DAOContext context)
    {
        this.context = context;
    }

    public async Task<ICommandResult> Handle(GetServiceCategoryCodeByCategoryIdQuery request, CancellationToken cancellationToken)
    {
        var serviceCategoryCode = await context.ServiceCategoryRepository.GetCategoryCodeById(request.ServiceCategoryId);
        // The list always holds exactly one entry and the status is always OK, so a null code
        // comes back as OK with a null entry rather than as NotFound.
        return new CommandResult
        {
            Data = new List<Guid?> { serviceCategoryCode },
            CommandStatus = ResultStatus.OK,
        };
    }
}
