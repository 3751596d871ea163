/*
 * Deletes a CI relation-type attribute. The record is found by the command's CI type id and
 * attribute id rather than by a single key, and this replaces the generic delete logic without
 * calling the base Handle.
 */
using AutoMapper;
using MediatR;
using Pelbefen.Web.DTO.CMDB.CIRelationTypeAttribute.Commands;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using System.Linq;

namespace Pelbefen.BusinessLogic.CMDB.CIRelationTypeAttribute.CommandHandlers;

/// <summary>
/// Handles the delete command for a CIRelationTypeAttribute.
/// </summary>
internal class DeleteCIRelationTypeAttributeCommandHandler(DAOContext context, IMapper mapper) : DeleteCommandHandler<DeleteCIRelationTypeAttributeCommand, Domain.Entities.CMDB.Relations.CIRelationTypeAttribute>(context, mapper)
{
    protected override ICRUDDAORepository<Domain.Entities.CMDB.Relations.CIRelationTypeAttribute> GetCRUDDAORepository()
    {
        return this._context.CIRelationTypeAttributeDAORepository;
    }
    public override async Task<ICommandResult> Handle(DeleteCIRelationTypeAttributeCommand request, CancellationToken cancellationToken)
    {
        // The lookup uses the pair of ids. If several rows match, FirstOrDefault takes the first.
        var result = await _context.CIRelationTypeAttributeDAORepository.GetAsync(request.CITypeId, request.AttributeId);
        var attribute = result.Data.FirstOrDefault();
        // When no attribute matches the pair, nothing is removed and a NotFound result is
        // returned.
        if( attribute == null)
            return new CommandResult(ResultStatus.NotFound,"CI relation type attribute does not exist!");
        try
        {
            // Removal uses the found entity's own Id. The commit that follows is what persists it.
            await _context.CIRelationTypeAttributeDAORepository.RemoveAsync(attribute.Id);
            await _context.CommitAsync();
        }   
        catch(Exception ex)
        {
            // Any exception from RemoveAsync or CommitAsync becomes an InternalServerError result
            // carrying the exception message.
            return new CommandResult(ResultStatus.InternalServerError, ex.Message);
        }
        // On success the id of the removed attribute is returned.
        return new CommandResult(attribute.Id);
    }
}
