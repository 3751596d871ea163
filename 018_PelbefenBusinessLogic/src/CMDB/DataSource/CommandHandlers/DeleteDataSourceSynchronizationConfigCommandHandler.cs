/*
 * Deletes data source synchronization configs by handing the generic delete base handler the
 * repository that holds them.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Synchronization.DataSource;
using Pelbefen.Web.DTO.CMDB.DataSource.Commands;

namespace Pelbefen.BusinessLogic.CMDB.DataSource.CommandHandlers
{
    /// <summary>
    /// Represents the handler for the DeleteDataSourceSynchronizationConfigCommand.
    /// </summary>
    public class DeleteDataSourceSynchronizationConfigCommandHandler : DeleteCommandHandler<DeleteDataSourceSynchronizationConfigCommand, DataSourceSynchronizationConfig>
    {
        /// <summary>
        /// The context and mapper are passed on to the base handler. The repository hook below then
        /// points it at the synchronization config repository.
        /// </summary>
        public DeleteDataSourceSynchronizationConfigCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

        protected override ICRUDDAORepository<DataSourceSynchronizationConfig> GetCRUDDAORepository()
        {
            return _context.DataSourceSynchronizationConfigRepository;
        }
    }
}
