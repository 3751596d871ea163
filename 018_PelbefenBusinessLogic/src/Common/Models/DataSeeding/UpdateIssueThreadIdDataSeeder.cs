/*
 * A seeding step that only calls the issue repository's UpdateEmptyEmailThreads and does no commit
 * of its own.
 */
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class UpdateIssueThreadIdDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        await context.IssueRepository.UpdateEmptyEmailThreads();
    }
}
