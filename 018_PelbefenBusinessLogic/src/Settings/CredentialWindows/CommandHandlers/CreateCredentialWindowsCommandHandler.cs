/*
 * Creates Windows credentials through the shared create handler, which maps the command and writes
 * it to the Windows credential repository returned below.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Credentials;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.CredentialWindows.Commands;

namespace Pelbefen.BusinessLogic.Settings.CredentialWindows.CommandHandlers;

public class CreateCredentialWindowsCommandHandler(DAOContext context, IMapper mapper) : CreateCommandHandler<CreateCredentialWindowsCommand, Domain.Entities.Credentials.CredentialWindows>(context, mapper)
{
    /// <summary>
    /// The base class uses this repository to insert the mapped entity.
    /// </summary>
    protected override ICRUDDAORepository<Domain.Entities.Credentials.CredentialWindows> GetCRUDDAORepository()
    {
        return _context.CredentialWindowsRepository;
    }
}
