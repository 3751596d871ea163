/*
 * Fetches one task scheduler definition through the inherited GetQueryHandler, which is used as is
 * without overriding Handle. Only the read repository is supplied here.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core.TaskScheduler;
using Pelbefen.Web.DTO.CMDB.TaskSchedulerDefinition.Queries;

namespace Pelbefen.BusinessLogic.CMDB.TaskSchedulerDefinition.QueryHandlers
{
    /// <summary>
    /// Obsługuje zapytanie pobierająca taska harmonogramu.
    /// </summary>
    public class GetTaskSchedulerDefinitionQueryHandler : GetQueryHandler<GetTaskSchedulerDefinitionQuery, Pelbefen.Domain.Entities.Core.TaskScheduler.TaskSchedulerDefinition>
    {
        public GetTaskSchedulerDefinitionQueryHandler(
            DAOContext context,
            IMapper mapper)
            : base(context, mapper)
        {

        }

        /// <summary>
        /// This points the base read at the same TaskSchedulerDefinition property that the create
        /// handler writes to.
        /// </summary>
        protected override IReadDAORepository<Pelbefen.Domain.Entities.Core.TaskScheduler.TaskSchedulerDefinition> GetReadDAORepository()
        {
            return _context.TaskSchedulerDefinition;
        }
    }
}
