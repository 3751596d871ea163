/*
 * Delegates entirely to IssueRepository.CopyDueDateTODueDateSLA; no entities are built here and no
 * CommitAsync is called.
 */
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class IssueDueDateSLADataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {                 
            await context.IssueRepository.CopyDueDateTODueDateSLA();
        }
    }
}
