/*
 * Handles a DeleteAIPromptDefinitionCommand for an AIPromptDefinition by reusing the shared
 * DeleteCommandHandler. The only code here points that base at the prompt-definition repository.
 */
namespace Pelbefen.BusinessLogic.AI.AIPromptDefinition.CommandHandlers
{
    using AutoMapper;
    using Pelbefen.BusinessLogic.Common.Handlers;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.DataAccess.Core.Repositories.Common;
    using Pelbefen.Domain.Entities.AI;
    using Pelbefen.Web.DTO.AI.AIPromptDefinition.Commands;

    public class RemoveAIPromptDefinitionCommandHandler : DeleteCommandHandler<DeleteAIPromptDefinitionCommand, AIPromptDefinition>
    {
        public RemoveAIPromptDefinitionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Supplies the repository the base delete handler works through. It is taken from the
        /// DAOContext handed to the constructor.
        /// </summary>
        protected override ICRUDDAORepository<AIPromptDefinition> GetCRUDDAORepository()
        {
            return _context.AIPromptDefinitionRepository;
        }
    }
}
