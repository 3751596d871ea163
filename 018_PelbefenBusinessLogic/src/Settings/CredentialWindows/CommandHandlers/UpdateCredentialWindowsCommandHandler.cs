/*
 * Updates Windows credentials through the shared update handler, which loads, maps and saves the
 * entity via the Windows credential repository.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Credentials;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.CredentialWindows.Commands;

namespace Pelbefen.BusinessLogic.Settings.CredentialWindows.CommandHandlers;
internal class UpdateCredentialWindowsCommandHandler(DAOContext context, IMapper mapper) : UpdateCommandHandler<UpdateCredentialWindowsCommand, Domain.Entities.Credentials.CredentialWindows>(context, mapper)
{
    /// <summary>
    /// Supplies the repository the base update logic reads from and writes to.
    /// </summary>
    protected override ICRUDDAORepository<Domain.Entities.Credentials.CredentialWindows> GetCRUDDAORepository()
    {
        return _context.CredentialWindowsRepository;
    }
}
