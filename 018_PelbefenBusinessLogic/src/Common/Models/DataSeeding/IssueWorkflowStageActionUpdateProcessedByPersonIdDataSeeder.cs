/*
 * Delegates entirely to one repository call on workflow stage actions. No commit is issued here.
 */
using Pelbefen.DataAccess.Core.Context;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class IssueWorkflowStageActionUpdateProcessedByPersonIdDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        await context.IssueWorkflowStageActionRepository.CompleteProcessedByPersonIdBasedOnToBeProcessById();
    }
}
