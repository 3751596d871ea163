/*
 * Answers a GetAIPromptDefinitionQuery for a single prompt definition by reusing the shared
 * GetQueryHandler. The only code here points that base at the prompt-definition repository.
 */
namespace Pelbefen.BusinessLogic.AI.AIPromptDefinition.QueryHandlers
{
    using AutoMapper;
    using Pelbefen.BusinessLogic.Common.Handlers;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.DataAccess.Core.Repositories.Common;
    using Pelbefen.Domain.Entities.AI;
    using Pelbefen.Web.DTO.AI.AIPromptDefinition.Queries;

    public class GetAIPromptDefinitionQueryHandler : GetQueryHandler<GetAIPromptDefinitionQuery, AIPromptDefinition>
    {
        public GetAIPromptDefinitionQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Supplies the read repository the base handler queries. It is taken from the DAOContext
        /// given to the constructor.
        /// </summary>
        protected override IReadDAORepository<AIPromptDefinition> GetReadDAORepository()
        {
            return _context.AIPromptDefinitionRepository;
        }
    }
}
