/*
 * Deletes general credential records through the shared delete handler, which removes them from
 * the general credential repository.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Credentials;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Credentials.Commands;

namespace Pelbefen.BusinessLogic.Settings.CredentialWindows.CommandHandlers;

/// <summary>
/// Without an access modifier this class is internal, so only code in this assembly can reference
/// it directly.
/// </summary>
class DeleteCredentialCommandHandler(DAOContext context, IMapper mapper) : DeleteCommandHandler<DeleteCredentialCommand, Domain.Entities.Credentials.Credential>(context, mapper)
{
    protected override ICRUDDAORepository<Domain.Entities.Credentials.Credential> GetCRUDDAORepository()
    {
        return _context.CredentialRepository;
    }
}
