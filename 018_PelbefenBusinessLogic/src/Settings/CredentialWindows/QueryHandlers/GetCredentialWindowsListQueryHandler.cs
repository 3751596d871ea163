/*
 * Lists Windows credentials through the shared list-query handler, which reads from the Windows
 * credential repository returned below and maps the results.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Credentials;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.CredentialWindows.Queries;

namespace Pelbefen.BusinessLogic.Settings.CredentialWindows.QueryHandlers;
using Pelbefen.Domain.Entities.Credentials;

public class GetCredentialWindowsListQueryHandler(DAOContext context, IMapper mapper) : GetListQueryHandler<GetCredentialWindowsListQuery, CredentialWindows>(context, mapper)
{
    /// <summary>
    /// The base handler calls this to choose the store it lists from.
    /// </summary>
    protected override IReadDAORepository<CredentialWindows> GetReadDAORepository()
    {
        return _context.CredentialWindowsRepository;
    }
}
