/*
 * Adds the two base agent types, each only when no agent type with its system code exists, and
 * commits once, so running it again adds nothing.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AgentTypeDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Each type is looked up by SystemCode, not Name, so a row whose name has changed
            // still counts as present.
            if (!await context.AgentTypeRepository.ExistsBySystemCode(SystemTypeCode.AgentTypeWindows))
            {
                await context.AgentTypeRepository.AddAsync(new AgentType()
                {
                    Name = "Windows",
                    SystemCode = SystemTypeCode.AgentTypeWindows,
                });
            }

            if (!await context.AgentTypeRepository.ExistsBySystemCode(SystemTypeCode.AgentTypeAndroid))
            {
                await context.AgentTypeRepository.AddAsync(new AgentType()
                {
                    Name = "Android",
                    SystemCode = SystemTypeCode.AgentTypeAndroid,
                });
            }

            await context.CommitAsync();
        }
    }
}
