/*
 * Lists task scheduler definitions using the inherited GetListQueryHandler, with no filtering of
 * its own, and supplies only the read repository. Alongside the base class, the class also
 * declares IRequestHandler for its query type explicitly.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core.TaskScheduler;
using Pelbefen.Web.DTO.CMDB.TaskSchedulerDefinition.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.TaskSchedulerDefinition.QueryHandlers
{
    /// <summary>
    /// Obsługuje zapytanie pobrania listy tasków harmonogramu.
    /// </summary>
    public class GetTaskSchedulerDefinitionsListQueryHandler : GetListQueryHandler<GetTaskSchedulerDefinitionsListQuery, Pelbefen.Domain.Entities.Core.TaskScheduler.TaskSchedulerDefinition>, MediatR.IRequestHandler<Pelbefen.Web.DTO.CMDB.TaskSchedulerDefinition.Queries.GetTaskSchedulerDefinitionsListQuery, Pelbefen.Web.DTO.Common.Commands.ICommandResult>
    {
        public GetTaskSchedulerDefinitionsListQueryHandler(
            DAOContext context,
            IMapper mapper)
            : base(context, mapper)
        {

        }

        /// <summary>
        /// Handle is not overridden, so the base list handler decides how each query is applied to
        /// this repository.
        /// </summary>
        protected override IReadDAORepository<Pelbefen.Domain.Entities.Core.TaskScheduler.TaskSchedulerDefinition> GetReadDAORepository()
        {
            return _context.TaskSchedulerDefinition;
        }
    }
}
