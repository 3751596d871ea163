/*
 * Saves a CI type's form attributes in one pass. It loads the attributes already stored for
 * CTypeId, matches each sent attribute to them by AttributeId, edits a match or adds a new row,
 * and commits every change together. Stored attributes that are absent from the request are left
 * as they are.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AssetManagement.AssetCITypes;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.AssetCITypeFormAttribute.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.AssetCIType.CommandHandlers;

/// <summary>
/// Stores the sent form attributes of one CI type: an attribute already on the type's form is
/// updated, one not yet there is added; all are committed once.
/// </summary>
public class UpdateAssetCITypeFormAttributesCommandHandler(DAOContext context, IMapper mapper) : IRequestHandler<UpdateAssetCITypeFormAttributesCommand, ICommandResult>
{
    public async Task<ICommandResult> Handle(UpdateAssetCITypeFormAttributesCommand request, CancellationToken cancellationToken)
    {
        // The stored list is loaded once, before the loop, and is never refreshed. If the same new
        // AttributeId is sent twice, it finds no match either time and is added twice.
        var stored = (await context.AssetCITypeFormAttributeRepository.GetAllForCITypeAsync(request.CTypeId, new DataQuery())).Data;
        foreach (var attribute in request.Attributes)
        {
            var entity = stored.FirstOrDefault(x => x.AttributeId == attribute.AttributeId);
            if (entity == null)
            {
                entity = mapper.Map<AssetCITypeFormAttribute>(attribute);
                // These three values are set after mapping, so they hold no matter what the
                // mapping profile writes to them.
                entity.Id = Guid.NewGuid();
                entity.DralaDexId = context.DralaDexId;
                entity.AssetCITypeId = request.CTypeId;
                await context.AssetCITypeFormAttributeRepository.AddAsync(entity);
            }
            else
            {
                // Mapping onto the loaded entity keeps its Id, CI type and DralaDexId unless the
                // profile overwrites them.
                mapper.Map(attribute, entity);
                await context.AssetCITypeFormAttributeRepository.EditAsync(entity);
            }
        }

        await context.CommitAsync();
        return new CommandResult(request.CTypeId);
    }
}
