/*
 * Maps AIPromptDefinition domain objects to AIPromptDefinitionEF rows through the shared CRUD
 * repository base, which gets the EntityContext and the AutoMapper mapper.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AI;
using Pelbefen.Domain.Entities.AI;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class AIPromptDefinitionRepository : CRUDDAORepository<AIPromptDefinition, AIPromptDefinitionEF>
     {
        public AIPromptDefinitionRepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Overrides the base hook that names the DbSet this repository works on, here the
        /// AIPromptDefinition set.
        /// </summary>
        protected override DbSet<AIPromptDefinitionEF> GetEntityRepository()
        {
            return _context.AIPromptDefinition;
        }
    }
}
