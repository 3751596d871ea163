/*
 * Adds one agent type with the AgentTypeSCCM system code when no agent type with that code exists
 * yet.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AgentTypeSCCMDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // The existence check keys on SystemCode, so a rerun adds no second row; this method
            // itself makes no CommitAsync call.
            if(!await context.AgentTypeRepository.ExistsBySystemCode(SystemTypeCode.AgentTypeSCCM))
            {
                await context.AgentTypeRepository.AddAsync(new AgentType()
                {
                    Name = "SCCM",
                    SystemCode = SystemTypeCode.AgentTypeSCCM,
                });
            }
        }
    }
}
