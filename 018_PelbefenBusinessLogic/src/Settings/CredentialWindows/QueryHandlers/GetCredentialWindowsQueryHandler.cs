/*
 * Serves single Windows credential queries by pointing the shared get-query handler at the Windows
 * credential repository. The base class does the loading and the mapping.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Settings.CredentialWindows.Queries;

namespace Pelbefen.BusinessLogic.Settings.CredentialWindows.QueryHandlers;

public class GetCredentialWindowsQueryHandler(DAOContext context, IMapper mapper) : GetQueryHandler<GetCredentialWindowsQuery, Domain.Entities.Credentials.CredentialWindows>(context, mapper)
{
    protected override IReadDAORepository<Domain.Entities.Credentials.CredentialWindows> GetReadDAORepository()
    {
        return _context.CredentialWindowsRepository;
    }
}
