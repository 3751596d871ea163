/*
 * Serves single-record reads of task template definitions by giving the inherited GetQueryHandler
 * the context's task template definition repository to read from.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Automation;
using Pelbefen.Web.DTO.Automation.Queries;

namespace Pelbefen.BusinessLogic.Automation.QueryHandlers
{
    public class GetTaskDefinitionTemplateQueryHandler : GetQueryHandler<GetTaskTemplateDefinitionQuery, TaskTemplateDefinitionDO>
    {
        public GetTaskDefinitionTemplateQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// The only specialisation here is which repository the shared query logic uses.
        /// </summary>
        protected override IReadDAORepository<TaskTemplateDefinitionDO> GetReadDAORepository()
            => _context.TaskTemplateDefinitionRepository;
    }
}
