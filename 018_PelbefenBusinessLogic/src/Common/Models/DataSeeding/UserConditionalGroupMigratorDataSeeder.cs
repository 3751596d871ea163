/*
 * Loads every data access group and access level, then moves each level that has no data access
 * group onto one tied to its old conditional group, creating that group when none exists. All
 * edits are saved with one commit at the end.
 */
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Utilities.DataQueries;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;
/// <summary>
/// This seeder will migrate UserConditionalGroup to the new system of access levels
/// </summary>
public class UserConditionalGroupMigratorDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var userConditionalGroups = (await context.UserConditionalGroupRepository.GetAllAsync(new DataQuery())).Data;
        var dataAccessGroups = (await context.UserConditionalDataAccessGroupRepository.GetAllAsync(new DataQuery())).Data;
        var dataAccessLevels = (await context.UserConditionalDataAccessLevelRepository.GetAllAsync(new DataQuery())).Data;

        foreach (var accessLevel in dataAccessLevels)
        {
            // Levels that already have a data access group are skipped, so a second run changes
            // nothing for them.
            if (accessLevel.UserConditionalDataAccessGroupId == null)
            {
                // Levels are matched by their old group, so levels sharing a group share one data
                // access group: if levels A and B both point to group G, A creates D and B finds
                // D.
                var dataAccessGroup = dataAccessGroups.FirstOrDefault(x => x.UserConditionalGroupId == accessLevel.UserConditionalGroupId);
                if (dataAccessGroup == null)
                {
                    // The new group starts as AccessLevel.Undefined and copies the level's name
                    // and description.
                    dataAccessGroup = new()
                    {
                        Id = System.Guid.NewGuid(),
                        DralaDexId = context.DralaDexId,
                        AccessLevel = Shared.Common.AccessLevel.Undefined,
                        Name = accessLevel.Name,
                        Description = accessLevel.Description,
                        UserConditionalGroupId = accessLevel.UserConditionalGroupId.GetValueOrDefault()
                    };
                    await context.UserConditionalDataAccessGroupRepository.AddAsync(dataAccessGroup);
                    // Adding it to the in-memory list lets later levels with the same group find
                    // it instead of creating a duplicate.
                    dataAccessGroups.Add(dataAccessGroup);
                }
                accessLevel.UserConditionalDataAccessGroupId = dataAccessGroup.Id;
                // The new link is set before the old one is cleared, so the level never ends up
                // with neither.
                accessLevel.UserConditionalGroupId = null;
                await context.UserConditionalDataAccessLevelRepository.EditAsync(accessLevel);
            }
        }

        await context.CommitAsync();
    }
}
