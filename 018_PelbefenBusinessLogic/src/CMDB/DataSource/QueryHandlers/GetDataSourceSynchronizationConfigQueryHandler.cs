/*
 * Fetches one data source synchronization config through the generic get-query base handler, which
 * reads it from the repository named here.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Synchronization.DataSource;
using Pelbefen.Web.DTO.CMDB.DataSource.Queries;


namespace Pelbefen.BusinessLogic.CMDB.DataSource.QueryHandlers
{
    public class GetDataSourceSynchronizationConfigQueryHandler : GetQueryHandler<GetDataSourceSynchronizationConfigQuery, DataSourceSynchronizationConfig>
    {
        public GetDataSourceSynchronizationConfigQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

        /// <summary>
        /// The base handler depends on this hook for every read.
        /// </summary>
        protected override IReadDAORepository<DataSourceSynchronizationConfig> GetReadDAORepository()
        {
            return _context.DataSourceSynchronizationConfigRepository;
        }
    }
}
