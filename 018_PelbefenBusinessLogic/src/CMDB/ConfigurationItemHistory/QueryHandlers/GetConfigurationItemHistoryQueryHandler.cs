using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.CMDB.ConfigurationItemHistory.Queries;

namespace Pelbefen.BusinessLogic.CMDB.ConfigurationItemHistory.QueryHandlers;

/// <summary>
/// One history entry of a configuration item by id, read through the shared get handler.
/// </summary>
public class GetConfigurationItemHistoryQueryHandler(DAOContext context, IMapper mapper) : GetQueryHandler<GetConfigurationItemHistoryQuery, Domain.Entities.CMDB.ConfigurationItems.ConfigurationItemHistory>(context, mapper)
{
    protected override IReadDAORepository<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItemHistory> GetReadDAORepository() => _context.ConfigurationItemHistoryRepository;
}
