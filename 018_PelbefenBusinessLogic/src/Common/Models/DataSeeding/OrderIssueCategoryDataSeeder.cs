/*
 * Gives every issue category with no order index a position among its siblings, then commits once.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class OrderIssueCategoryDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var category = (await context.IssueCategoryRepository.GetAllAsync()).Data;
        var orderIndex = 0;

        // Root categories without an index are numbered 1, 2, 3 in list order. The counter starts
        // at zero whatever indexes the other roots already have.
        foreach (var c in category.Where(x => !x.ParentId.HasValue))
        {
            if (c.OrderIndex == null)
            {
                c.OrderIndex = ++orderIndex;
                await context.IssueCategoryRepository.EditAsync(c);
            }
        }

        while (category.Any(x => x.OrderIndex == null))
        {
            foreach (var c in category.Where(x => x.OrderIndex == null).ToList())
            {
                if (c.OrderIndex == null)
                {
                    // Example: if siblings hold 1 and 2 and two have none, the first gets 3 and
                    // the second 4. The value is set in memory before the next Max runs. If no
                    // sibling has an index, Max yields null and the category gets 1.
                    c.OrderIndex = (category.Where(x => x.ParentId == c.ParentId).Max(x => x.OrderIndex) ?? 0) + 1;
                    await context.IssueCategoryRepository.EditAsync(c);
                }
            }
        }
        await context.CommitAsync();
    }
}
