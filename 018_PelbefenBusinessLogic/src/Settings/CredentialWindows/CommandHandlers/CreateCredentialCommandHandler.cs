/*
 * Creates a general credential record through the shared create handler, using the general
 * credential repository as the target store. Mapping the command into a Credential and saving it
 * are left to the base class.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Credentials;
using Pelbefen.Shared;
using Pelbefen.Shared.Credentials;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Credentials.Commands;

namespace Pelbefen.BusinessLogic.Settings.CredentialWindows.CommandHandlers;

public class CreateCredentialCommandHandler(DAOContext context, IMapper mapper) : CreateCommandHandler<CreateCredentialCommand, Credential>(context, mapper)
{
    /// <summary>
    /// Supplies the repository that the base create logic writes the new Credential into.
    /// </summary>
    protected override ICRUDDAORepository<Credential> GetCRUDDAORepository()
    {
        return _context.CredentialRepository;
    }

    /// <summary>
    /// Adds no logic of its own, so validation, mapping and saving behave exactly as in the base
    /// create handler.
    /// </summary>
    public override Task<ICommandResult> Handle(CreateCredentialCommand request, CancellationToken cancellationToken)
    {
        return base.Handle(request, cancellationToken);
    }
}
