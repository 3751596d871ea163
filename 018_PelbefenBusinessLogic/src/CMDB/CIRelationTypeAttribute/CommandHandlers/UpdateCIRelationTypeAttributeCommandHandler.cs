/*
 * Updates a CI relation-type attribute through the generic UpdateCommandHandler, which is given
 * the attribute repository to work with. The command type is written with its full namespace.
 */
using AutoMapper;
using Pelbefen.Web.DTO.CMDB.CIRelationType.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.Relations;

namespace Pelbefen.BusinessLogic.CMDB.CIRelationTypeAttribute.CommandHandlers;
/// <summary>
/// Handles the update command for a CIRelationTypeAttribute.
/// </summary>
internal class UpdateCIRelationTypeAttributeCommandHandler(DAOContext context, IMapper mapper) : UpdateCommandHandler<Pelbefen.Web.DTO.CMDB.CIRelationTypeAttribute.Commands.UpdateCIRelationTypeAttributeCommand, Domain.Entities.CMDB.Relations.CIRelationTypeAttribute>(context, mapper)
{
    /// <summary>
    /// The base update handler reads and writes the attribute through this repository.
    /// </summary>
    protected override ICRUDDAORepository<Domain.Entities.CMDB.Relations.CIRelationTypeAttribute> GetCRUDDAORepository()
    {
        return this._context.CIRelationTypeAttributeDAORepository;
    }
}
