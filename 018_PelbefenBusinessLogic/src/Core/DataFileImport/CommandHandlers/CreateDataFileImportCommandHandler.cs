/*
 * Creates a data file import record by reusing the generic create handler, which is pointed at the
 * data file import repository. The Handle override only awaits the inherited logic, so creation
 * behaves exactly like the shared base.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.DataFileImport.Commands;

namespace Pelbefen.BusinessLogic.Core.DataFileImport.CommandHandlers;

public class CreateDataFileImportCommandHandler : CreateCommandHandler<CreateDataFileImportCommand, Domain.Entities.DataFileImport.DataFileImport>
{
    public CreateDataFileImportCommandHandler(DAOContext context, AutoMapper.IMapper mapper) : base(context, mapper)
    {
    }

    /// <summary>
    /// Tells the inherited create logic which repository to add the new entity to.
    /// </summary>
    protected override ICRUDDAORepository< Domain.Entities.DataFileImport.DataFileImport> GetCRUDDAORepository()
    {
        return _context.DataFileImportRepository;
    }

    public override async Task<ICommandResult> Handle(CreateDataFileImportCommand request, CancellationToken cancellationToken)
    {
        return await base.Handle(request, cancellationToken);
    }
}
