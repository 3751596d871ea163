/*
 * Creates task scheduler definitions through the inherited CreateCommandHandler, contributing only
 * the repository the base flow writes to.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core.TaskScheduler;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.CMDB.TaskSchedulerDefinition.Commands;

namespace Pelbefen.BusinessLogic.CMDB.TaskSchedulerDefinition.CommandHandlers
{
    /// <summary>
    /// Obsługuje komendę utworzenia taska w harmonogramie.
    /// </summary>
    public class CreateTaskSchedulerDefinitionCommandHandler : CreateCommandHandler<CreateTaskSchedulerDefinitionCommand, Pelbefen.Domain.Entities.Core.TaskScheduler.TaskSchedulerDefinition>
    {
        public CreateTaskSchedulerDefinitionCommandHandler(
            DAOContext context,
            IMapper mapper)
            : base(context, mapper)
        {
        }

        /// <summary>
        /// This returns the context's TaskSchedulerDefinition property, which the base handler uses
        /// as the write repository. The query handlers for the same entity read from that same
        /// property.
        /// </summary>
        protected override ICRUDDAORepository<Pelbefen.Domain.Entities.Core.TaskScheduler.TaskSchedulerDefinition> GetCRUDDAORepository()
        {
            return _context.TaskSchedulerDefinition;
        }
    }
}
