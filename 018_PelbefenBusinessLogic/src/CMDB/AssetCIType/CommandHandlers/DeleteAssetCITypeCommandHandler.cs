/*
 * Deletes an asset CI type along with every type returned by the recursive child lookup. Each of
 * these types has its UI view removed first. The requested type's view and all descendants are
 * removed through calls that don't commit, and then the base delete handler processes the
 * requested type itself.
 */
namespace Pelbefen.BusinessLogic.CMDB.AssetCIType.CommandHandlers;

using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AssetManagement.AssetCITypes;
using Pelbefen.Web.DTO.CMDB.AssetCIType.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using System.Threading.Tasks;

/// <summary>
/// Handles the request to the <see cref="DeleteAssetCITypeCommand"/>.
/// </summary>
internal class DeleteAssetCITypeCommandHandler : DeleteCommandHandler<DeleteAssetCITypeCommand, AssetCIType>
{
    public DeleteAssetCITypeCommandHandler(DAOContext context, IMapper mapper)
        : base(context, mapper)
    {
    }

    protected override ICRUDDAORepository<AssetCIType> GetCRUDDAORepository()
    {
        return this._context.AssetCITypesRepository;
    }

    public async override Task<ICommandResult> Handle(DeleteAssetCITypeCommand request, CancellationToken cancellationToken)
    {
        await _context.UIViewDefinition.RemovAssetCITypeViewWithoutCommit(request.Id);
        var children = this._context.AssetCITypesRepository.GetChildsRecuresive(request.Id).Data;
        // The list is walked in reverse, so children that the recursive lookup returns last are
        // removed first.
        children.Reverse();
        foreach (var item in children)
        {
            // Each descendant's view is removed before the descendant itself, matching what is
            // done for the requested type above.
            await _context.UIViewDefinition.RemovAssetCITypeViewWithoutCommit(item.Id);
            await this._context.AssetCITypesRepository.RemoveAsync(item.Id);
        }

        // The requested type itself is removed by the base handler, after its view and
        // descendants.
        return await base.Handle(request, cancellationToken);
    }
}
