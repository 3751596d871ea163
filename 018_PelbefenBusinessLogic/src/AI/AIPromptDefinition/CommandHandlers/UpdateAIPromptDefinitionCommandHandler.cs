/*
 * Updates an AIPromptDefinition from an UpdateAIPromptDefinitionCommand by reusing the shared
 * UpdateCommandHandler. The only code here points that base at the prompt-definition repository.
 */
namespace Pelbefen.BusinessLogic.AI.AIPromptDefinition.CommandHandlers
{
    using AutoMapper;
    using Pelbefen.BusinessLogic.Common.Handlers;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.DataAccess.Core.Repositories.Common;
    using Pelbefen.Domain.Entities.AI;
    using Pelbefen.Web.DTO.AI.AIPromptDefinition.Commands;

    public class UpdateAIPromptDefinitionCommandHandler : UpdateCommandHandler<UpdateAIPromptDefinitionCommand, AIPromptDefinition>
    {
        public UpdateAIPromptDefinitionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Supplies the repository the base update handler works through. It is read from the
        /// DAOContext passed to the constructor.
        /// </summary>
        protected override ICRUDDAORepository<AIPromptDefinition> GetCRUDDAORepository()
        {
            return _context.AIPromptDefinitionRepository;
        }
    }
}
