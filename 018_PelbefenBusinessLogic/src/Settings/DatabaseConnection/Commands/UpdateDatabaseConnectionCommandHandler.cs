/*
 * Updates a database connection only if the current user has write access to that connection. The
 * handler first asks DataPermissionService whether the DatabaseConnection with the request's Id is
 * writable. If it is not, the handler returns Forbidden before touching the repository. Otherwise
 * the repository edits the stored record from the request data.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Shared.Common;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.DatabaseConnection.Commands;
using ResultStatus = Pelbefen.Utilities.ResultStatus;

namespace Pelbefen.BusinessLogic.Settings.DatabaseConnection.Commands;

public class UpdateDatabaseConnectionCommandHandler(DAOContext context, IMapper mapper, DataPermissionService dataPermissionService) : UpdateCommandHandler<UpdateDatabaseConnectionCommand, Domain.Entities.DataSources.DatabaseConnection>(context, mapper)
{
    private readonly DataPermissionService dataPermissionService = dataPermissionService;

    protected override ICRUDDAORepository<Domain.Entities.DataSources.DatabaseConnection> GetCRUDDAORepository()
    {
        return _context.DatabaseConnectionRepository;
    }

    public override async Task<ICommandResult> Handle(UpdateDatabaseConnectionCommand request, CancellationToken cancellationToken)
    {
        // The permission check runs first, so a user without write access cannot change the
        // record.
        var edit = await dataPermissionService
            .IsAccessibleAsync(BusinessObjectType.DatabaseConnection, request.Id, AccessLevel.Write);

        if (!edit)
            return new CommandResult(ResultStatus.Forbidden);

        // Both the submitted connection data and the Id go to the repository, which applies the
        // edit to the record with that Id.
        await _context.DatabaseConnectionRepository.EditAsync(request.DatabaseConnection, request.Id);

        // The result carries only the Id, not the updated entity.
        return new CommandResult(request.Id);
    }
}
