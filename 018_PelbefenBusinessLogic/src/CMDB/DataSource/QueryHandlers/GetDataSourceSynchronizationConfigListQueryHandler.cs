/*
 * Lists data source synchronization configs using the generic list-query base handler. The only
 * thing this class supplies is the repository the base handler reads from.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Synchronization.DataSource;
using Pelbefen.Web.DTO.CMDB.DataSource.Queries;

namespace Pelbefen.BusinessLogic.CMDB.DataSource.QueryHandlers
{
    public class GetDataSourceSynchronizationConfigListQueryHandler : GetListQueryHandler<GetDataSourceSynchronizationConfigListQuery, DataSourceSynchronizationConfig>
    {
        public GetDataSourceSynchronizationConfigListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

        protected override IReadDAORepository<DataSourceSynchronizationConfig> GetReadDAORepository()
        {
            // Reads through the _context member rather than _context; both name a data-access source
            // inherited from the base handler.
            return _context.DataSourceSynchronizationConfigRepository;
        }
    }
}
