/*
 * Sets the only-for-agent flag of workflow stage actions to true through one repository call.
 */
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class WorkflowStageActionSetTrueToOnlyForAgentDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            await context.WorkflowStageActionRepository.SetWorkflowStageActionOnlyForAgent(true);
        }
    }
}
