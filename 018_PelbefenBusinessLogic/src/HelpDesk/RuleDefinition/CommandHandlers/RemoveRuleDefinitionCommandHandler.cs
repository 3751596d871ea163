/*
 * Deletes rule definitions through the shared DeleteCommandHandler. The only specific part is
 * pointing the base class at the RuleDefinitionRepository.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.HelpDesk.RuleDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleDefinition.CommandHandlers
{
    public class RemoveRuleDefinitionCommandHandler : DeleteCommandHandler<RemoveRuleDefinitionCommand, Domain.Entities.HelpDesk.RuleDefinition>
    {
        public RemoveRuleDefinitionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// The base delete logic works through whichever repository this returns, here the rule
        /// definition repository from the context.
        /// </summary>
        protected override ICRUDDAORepository<Domain.Entities.HelpDesk.RuleDefinition> GetCRUDDAORepository()
        {
            return _context.RuleDefinitionRepository;
        }
    }
}
