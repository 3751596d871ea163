/*
 * Gives the agent-admin and agent read-write conditional data access groups a work log access
 * level that grants every work log. A level is added only to a group that has none of that type
 * yet, so a rerun adds nothing to a group already covered. Everything is saved with one commit.
 */
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class WorkLogDataAccessLevelDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Each lookup takes the first group with the given system type code. Both groups are
            // expected to exist, since the loop reads group.Id from each.
            var adminCondGroup = (await context.UserConditionalDataAccessGroupRepository.GetAllBySystemTypeCodeAsNoTracking(new DataQuery(), SystemTypeCode.UserConditionalDataAccessGroup_AgentAdminReadWrite)).Data.FirstOrDefault();
            var userCondGroup = (await context.UserConditionalDataAccessGroupRepository.GetAllBySystemTypeCodeAsNoTracking(new DataQuery(), SystemTypeCode.UserConditionalDataAccessGroup_AgentReadWrite)).Data.FirstOrDefault();

            // Every language other than PL_PL and DE_DE, including EN_US, gets the English name.
            var allName = context.UserLanguage switch
            {
                LanguageCode.PL_PL => "Wszystkie elementy",
                LanguageCode.DE_DE => "Alle Elemente",
                _ => "All objects",
            };

            // The grant is serialized once and reused for both groups. AnyWorkLog = true covers
            // all work logs, while AccessDenied stays an empty string.
            var accessGranted = JsonConvert.SerializeObject(new WorkLogDataAccessLevelParams
            {
                AnyWorkLog = true
            });

            UserConditionalDataAccessGroup[] adminAndUserGroups = [adminCondGroup, userCondGroup];
            foreach (var group in adminAndUserGroups)
            {
                // Create All Worklogs
                if (!await context.UserConditionalDataAccessLevelRepository.ExistsByAccessLevelTypeForGroup(group.Id, DataAccessLevelType.WorkLogDataAccessLevel))
                {
                    var accessLevel = new UserConditionalDataAccessLevel
                    {
                        UserConditionalDataAccessGroupId = group.Id,
                        Name = allName,
                        AccessLevelType = DataAccessLevelType.WorkLogDataAccessLevel,
                        AccessDenied = "",
                        AccessGranted = accessGranted
                    };
                    await context.UserConditionalDataAccessLevelRepository.AddAsync(accessLevel);
                }
            }

            await context.CommitAsync();
        }
    }
}
