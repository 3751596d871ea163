/*
 * Serves single-item queries for SNMP credentials by handing the SNMP credential repository to the
 * shared get-query handler. The base class does the loading and the mapping.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Credentials;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.BusinessLogic.Settings.CredentialSNMP.QueryHandlers;

public class GetCredentialSNMPQueryHandler(DAOContext context, IMapper mapper) : GetQueryHandler<BaseQuery, CredentialSnmp>(context, mapper)
{
    protected override IReadDAORepository<CredentialSnmp> GetReadDAORepository()
    {
        return _context.CredentialSnmpRepository;
    }
}
