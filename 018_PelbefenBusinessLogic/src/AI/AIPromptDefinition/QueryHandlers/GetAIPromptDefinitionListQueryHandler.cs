/*
 * Answers a GetAIPromptDefinitionListQuery with a list of prompt definitions by reusing the shared
 * GetListQueryHandler. The only code here points that base at the prompt-definition repository.
 */
namespace Pelbefen.BusinessLogic.AI.AIPromptDefinition.QueryHandlers
{
    using AutoMapper;
    using Pelbefen.BusinessLogic.Common.Handlers;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.DataAccess.Core.Repositories.Common;
    using Pelbefen.Domain.Entities.AI;
    using Pelbefen.Web.DTO.AI.AIPromptDefinition.Queries;
    using Pelbefen.Web.DTO.Common.Commands;

    public class GetAIPromptDefinitionListQueryHandler : GetListQueryHandler<GetAIPromptDefinitionListQuery, AIPromptDefinition>
    {
        public GetAIPromptDefinitionListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Supplies the read repository the base list handler queries. It is taken from the
        /// DAOContext given to the constructor.
        /// </summary>
        protected override IReadDAORepository<AIPromptDefinition> GetReadDAORepository()
        {
            return _context.AIPromptDefinitionRepository;
        }
    }
}
