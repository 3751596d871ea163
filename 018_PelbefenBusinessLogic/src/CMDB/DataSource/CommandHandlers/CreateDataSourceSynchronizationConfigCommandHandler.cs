/*
 * Creates data source synchronization configs through the generic create-command base handler,
 * naming only the repository that stores them.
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
    public class CreateDataSourceSynchronizationConfigCommandHandler : CreateCommandHandler<CreateDataSourceSynchronizationConfigCommand, DataSourceSynchronizationConfig>
    {
        public CreateDataSourceSynchronizationConfigCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

        /// <summary>
        /// The base handler writes through the repository returned here.
        /// </summary>
        protected override ICRUDDAORepository<DataSourceSynchronizationConfig> GetCRUDDAORepository()
        {
            return _context.DataSourceSynchronizationConfigRepository;
        }
    }
}
