/*
 * Serves the inline grid list of sheet items as a bare MediatR handler, without the shared base
 * classes. It passes the request straight to the sheet item repository's grid method.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.PhysicalInventory;
using Pelbefen.Web.DTO.CMDB.PhysicalInventory.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AssetManagement.PhysicalInventory.QueryHandlers;

public class GetPhysicalInventorySheetItemGridInlineListQueryHandler : IRequestHandler<GetPhysicalInventorySheetItemGridInlineListQuery, ICommandResult>

{
    /// <summary>
    /// This is the only dependency. No mapper is taken because results are wrapped as the
    /// repository returns them.
    /// </summary>
    readonly private DAOContext context;
    public GetPhysicalInventorySheetItemGridInlineListQueryHandler(DAOContext context)
    {
        this.context = context;
    }

    public async Task<ICommandResult> Handle(GetPhysicalInventorySheetItemGridInlineListQuery request, CancellationToken cancellationToken)
    {
        return new CommandResult(await context.PhysicalInventorySheetItemRepository.GetAllForGridAsync(request));
    }
}
