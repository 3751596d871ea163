/*
 * Lists general credentials filtered by the credential type given in the query. Handle goes
 * straight to the credential repository instead of using the base list logic.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Credentials;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Credentials.Queries;

namespace Pelbefen.BusinessLogic.Settings.CredentialWindows.QueryHandlers;

public class GetCredentialListQueryHandler(DAOContext context, IMapper mapper) : GetListQueryHandler<GetCredentialListQuery, Credential>(context, mapper)
{
    protected override IReadDAORepository<Credential> GetReadDAORepository()
    {
        return _context.CredentialRepository;
    }

    /// <summary>
    /// Passes both the requested type and the whole request to GetAllByCredentialType, then wraps
    /// whatever it returns in a CommandResult.
    /// </summary>
    public override async Task<ICommandResult> Handle(GetCredentialListQuery request, CancellationToken cancellationToken)
    {
        return new CommandResult(await _context.CredentialRepository.GetAllByCredentialType(request.CredentialType, request));
    }
}
