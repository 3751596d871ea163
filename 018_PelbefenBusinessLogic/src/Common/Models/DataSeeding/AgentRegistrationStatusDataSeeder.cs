/*
 * Marks every active agent as Registered, editing each one, and commits once after the loop;
 * inactive agents keep whatever registration status they already have.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Shared.AgentsInventory;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AgentRegistrationStatusDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var agents = (await context.AgentRepository.GetAllAsync()).Data;

            foreach (Agent agent in agents)
            {
                // Active agents that are already Registered are edited again too.
                if (agent.IsActive)
                {
                    agent.RegistrationStatus = AgentRegistrationStatus.Registered;
                    await context.AgentRepository.EditAsync(agent);
                }
            }

            await context.CommitAsync();
        }
    }
}
