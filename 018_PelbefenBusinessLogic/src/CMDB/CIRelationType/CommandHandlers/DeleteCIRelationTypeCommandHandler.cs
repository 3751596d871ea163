/*
 * Deletes a CI relation type. The generic DeleteCommandHandler does all the work; this class only
 * supplies the CI relation type repository for it to act on.
 */
namespace Pelbefen.BusinessLogic.CMDB.CIRelationType.CommandHandlers;

using AutoMapper;

using Pelbefen.BusinessLogic.Common.Handlers;

using DataAccess.Core.Repositories.Common;

using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Web.DTO.CMDB.CIRelationType.Commands;

internal class DeleteCIRelationTypeCommandHandler(DAOContext context, IMapper mapper)
    : DeleteCommandHandler<DeleteCIRelationTypeCommand, CIRelationType>(context, mapper)
{
    protected override ICRUDDAORepository<CIRelationType> GetCRUDDAORepository()
    {
        return _context.CIRelationTypesRepository;
    }
}
