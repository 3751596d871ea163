/*
 * Deletes Windows credentials through the shared delete handler, pointing it at the Windows
 * credential repository.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Credentials;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.CredentialWindows.Commands;

namespace Pelbefen.BusinessLogic.Settings.CredentialWindows.CommandHandlers;
internal class DeleteCredentialWindowsCommandHandler(DAOContext context, IMapper mapper) : DeleteCommandHandler<DeleteCredentialWindowsCommand, Domain.Entities.Credentials.CredentialWindows>(context, mapper)
{
    /// <summary>
    /// The base delete logic removes the target entity from this repository.
    /// </summary>
    protected override ICRUDDAORepository<Domain.Entities.Credentials.CredentialWindows> GetCRUDDAORepository()
    {
        return _context.CredentialWindowsRepository;
    }
}
