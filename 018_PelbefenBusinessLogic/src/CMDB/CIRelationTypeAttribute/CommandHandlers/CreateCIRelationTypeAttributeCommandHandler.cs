/*
 * Creates a CI relation-type attribute entirely through the generic CreateCommandHandler. The only
 * part specific to this class is the choice of repository.
 */
using AutoMapper;
using MediatR;
using Pelbefen.Web.DTO.CMDB.CIRelationTypeAttribute.Commands;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.CIRelationTypeAttribute.CommandHandlers;
/// <summary>
/// Handles the creation of a new CIRelationTypeAttribute.
/// </summary>
public class CreateCIRelationTypeAttributeCommandHandler(DAOContext context, IMapper mapper) : CreateCommandHandler<CreateCIRelationTypeAttributeCommand, Domain.Entities.CMDB.Relations.CIRelationTypeAttribute>(context, mapper)
{
    /// <summary>
    /// The base create handler writes through this repository. The update, delete and query
    /// handlers for these attributes return the same one.
    /// </summary>
    protected override ICRUDDAORepository<Domain.Entities.CMDB.Relations.CIRelationTypeAttribute> GetCRUDDAORepository()
    {
        return this._context.CIRelationTypeAttributeDAORepository;
    }
}
