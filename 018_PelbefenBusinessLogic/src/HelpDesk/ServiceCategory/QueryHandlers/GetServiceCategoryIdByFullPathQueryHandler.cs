/*
 * Looks up a category id by the query's FullPath and returns it inside a one-element list of
 * nullable Guids.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.ServiceCategory.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.ServiceCategory.QueryHandlers;

/// <summary>
/// Resolves a category id from its full path.
/// </summary>
public class GetServiceCategoryIdByFullPathQueryHandler : IRequestHandler<GetServiceCategoryIdByFullPathQuery, ICommandResult>
{
    private readonly DAOContext context;

    public GetServiceCategoryIdByFullPathQueryHandler(DAOContext context)
    {
        this.context = context;
    }

    public async Task<ICommandResult> Handle(GetServiceCategoryIdByFullPathQuery request, CancellationToken cancellationToken)
    {
        var serviceCategoryId = await context.ServiceCategoryRepository.GetCategoryIdByFullPath(request.FullPath);
        // The list always holds exactly one entry and the status is always OK, so a path that
        // yields null comes back as OK with a null entry rather than as NotFound.
        return new CommandResult
        {
            Data = new List<Guid?> { serviceCategoryId },
            CommandStatus = ResultStatus.OK,
        };
    }
}
