/*
 * Deletes a data file import record through the generic delete handler, adding no logic of its own
 * beyond naming the repository to act on.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.DataFileImport.Commands;

namespace Pelbefen.BusinessLogic.Core.DataFileImport.CommandHandlers;

public class DeleteDataFileImportCommandHandler : DeleteCommandHandler<DeleteDataFileImportCommand, Domain.Entities.DataFileImport.DataFileImport>
{
    public DeleteDataFileImportCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    /// <summary>
    /// Selects the data file import repository as the store the inherited delete works against.
    /// </summary>
    protected override ICRUDDAORepository< Domain.Entities.DataFileImport.DataFileImport> GetCRUDDAORepository()
    {
        return _context.DataFileImportRepository;
    }
}
