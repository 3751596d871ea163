/*
 * Serves single-credential queries by pointing the shared get-query handler at the general
 * credential repository. Loading and mapping happen in the base class.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Settings.Credentials.Queries;

namespace Pelbefen.BusinessLogic.Settings.CredentialWindows.QueryHandlers;

public class GetCredentialQueryHandler(DAOContext context, IMapper mapper) : GetQueryHandler<GetCredentialQuery, Domain.Entities.Credentials.Credential>(context, mapper)
{
    protected override IReadDAORepository<Domain.Entities.Credentials.Credential> GetReadDAORepository()
    {
        return _context.CredentialRepository;
    }
}
