/*
 * Serves list queries for SNMP credentials by handing the SNMP credential repository to the shared
 * list-query handler. The base class does the reading and the mapping.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Credentials;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.BusinessLogic.Settings.CredentialSNMP.QueryHandlers;

public class GetCredentialSNMPListQueryHandler(DAOContext context, IMapper mapper) : GetListQueryHandler<BaseListQuery, CredentialSnmp>(context, mapper)
{
    /// <summary>
    /// The base list handler calls this to find out which store to read from.
    /// </summary>
    protected override IReadDAORepository<CredentialSnmp> GetReadDAORepository()
    {
        return _context.CredentialSnmpRepository;
    }
}
