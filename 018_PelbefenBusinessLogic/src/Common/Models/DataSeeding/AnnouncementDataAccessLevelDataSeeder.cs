/*
 * Grants each of three built-in conditional data access groups an announcement access level that
 * allows every announcement. The groups are found by system type code for admin read-write, agent
 * read-write and non-agent read-only access. For each group found, a level named with a
 * language-dependent "all" label is added, and one commit ends the run. A missing group is skipped
 * without error.
 */
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AnnouncementDataAccessLevelDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // The groups are read without tracking because only their Id is used below; when
            // several groups share a code, only the first one returned gets the level.
            var adminConditionalAccessGroups =
                await context.UserConditionalDataAccessGroupRepository.GetAllBySystemTypeCodeAsNoTracking(
                    new DataQuery(),
                    SystemTypeCode.UserConditionalDataAccessGroup_AgentAdminReadWrite);
            // FirstOrDefault yields null when no group has the code, and the checks below test for
            // that null.
            var adminCondGroup = adminConditionalAccessGroups.Data.FirstOrDefault();

            var agentConditionalAccessGroups =
                await context.UserConditionalDataAccessGroupRepository.GetAllBySystemTypeCodeAsNoTracking(
                    new DataQuery(), SystemTypeCode.UserConditionalDataAccessGroup_AgentReadWrite);
            var agentCondGroup = agentConditionalAccessGroups.Data.FirstOrDefault();

            var clientConditionalAccessGroups =
                await context.UserConditionalDataAccessGroupRepository.GetAllBySystemTypeCodeAsNoTracking(
                    new DataQuery(), SystemTypeCode.UserConditionalDataAccessGroup_NotAgentReadOnly);
            var clientCondGroup = clientConditionalAccessGroups.Data.FirstOrDefault();

            // English is the fallback; only PL_PL and DE_DE replace it, so any other language gets
            // "All objects".
            var allName = "All objects";
            switch (context.UserLanguage)
            {
                case LanguageCode.PL_PL:
                    allName = "Wszystkie elementy";
                    break;
                case LanguageCode.DE_DE:
                    allName = "Alle Elemente";
                    break;
            }


            if (adminCondGroup != null)
            {
                // AccessGranted holds JSON of AnnouncementDataAccessLevelParams with
                // AnyAnnouncement set to true, and AccessDenied is an empty string, so the level
                // grants every announcement and carries no denial data.
                var accessLevelResource = new UserConditionalDataAccessLevel()
                {
                    UserConditionalDataAccessGroupId = adminCondGroup.Id,
                    Name = allName,
                    AccessLevelType = DataAccessLevelType.AnnouncementDataAccessLevel,
                    AccessDenied = "",
                    AccessGranted = JsonConvert.SerializeObject(new AnnouncementDataAccessLevelParams()
                    {
                        AnyAnnouncement = true
                    })
                };
                await context.UserConditionalDataAccessLevelRepository.AddAsync(accessLevelResource);
            }

            // The agent and client blocks build the same level as the admin block, differing only
            // in the group Id.
            if (agentCondGroup != null)
            {
                var accessLevelResource = new UserConditionalDataAccessLevel()
                {
                    UserConditionalDataAccessGroupId = agentCondGroup.Id,
                    Name = allName,
                    AccessLevelType = DataAccessLevelType.AnnouncementDataAccessLevel,
                    AccessDenied = "",
                    AccessGranted = JsonConvert.SerializeObject(new AnnouncementDataAccessLevelParams()
                    {
                        AnyAnnouncement = true
                    })
                };
                await context.UserConditionalDataAccessLevelRepository.AddAsync(accessLevelResource);
            }

            if (clientCondGroup != null)
            {
                var accessLevelResource = new UserConditionalDataAccessLevel()
                {
                    UserConditionalDataAccessGroupId = clientCondGroup.Id,
                    Name = allName,
                    AccessLevelType = DataAccessLevelType.AnnouncementDataAccessLevel,
                    AccessDenied = "",
                    AccessGranted = JsonConvert.SerializeObject(new AnnouncementDataAccessLevelParams()
                    {
                        AnyAnnouncement = true
                    })
                };
                await context.UserConditionalDataAccessLevelRepository.AddAsync(accessLevelResource);
            }

            // One commit after all three checks persists whichever levels were added, from none to
            // three.
            await context.CommitAsync();
        }
    }
}
