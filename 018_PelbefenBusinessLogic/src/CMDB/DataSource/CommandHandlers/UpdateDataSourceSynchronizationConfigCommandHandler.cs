/*
 * Updates data source synchronization configs through the generic update base handler, supplying
 * only the repository that persists the changes.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Synchronization.DataSource;
using Pelbefen.Web.DTO.CMDB.DataSource.Commands;


namespace Pelbefen.BusinessLogic.CMDB.DataSource.CommandHandlers
{
    public class UpdateDataSourceSynchronizationConfigCommandHandler : UpdateCommandHandler<UpdateDataSourceSynchronizationConfigCommand, DataSourceSynchronizationConfig>
    {
        public UpdateDataSourceSynchronizationConfigCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

        protected override ICRUDDAORepository<DataSourceSynchronizationConfig> GetCRUDDAORepository()
        {
            return _context.DataSourceSynchronizationConfigRepository;
        }
    }
}
