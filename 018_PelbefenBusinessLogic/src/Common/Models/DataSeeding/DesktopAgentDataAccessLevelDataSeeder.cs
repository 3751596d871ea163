/*
 * For three system conditional data-access groups, adds one desktop-agent access level that grants
 * every organizational unit, unless the group already has a level of that type. The level's name
 * comes from the context's user language. The granted parameters are serialized to JSON once and
 * shared by every level added. Groups that are not found are skipped, and a single commit at the
 * end saves all additions.
 */
using System.Linq;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Utilities.DataQueries;
using Newtonsoft.Json;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class DesktopAgentDataAccessLevelDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        Guid[] groupIds =
        [
            SystemTypeCode.UserConditionalDataAccessGroup_AgentAdminReadWrite,
            SystemTypeCode.UserConditionalDataAccessGroup_AgentReadWrite,
            SystemTypeCode.UserConditionalDataAccessGroup_NotAgentReadOnly,
        ];

        // Languages not listed fall back to the English name, and only index 0 of each one-element
        // array is read.
        string[] allTranslation = context.UserLanguage switch
        {
            LanguageCode.EN_US => ["All objects"],
            LanguageCode.PL_PL => ["Wszystkie elementy"],
            LanguageCode.DE_DE => ["Alle Elemente"],
            LanguageCode.ES_ES => ["Todos los elementos"],
            LanguageCode.FR_FR => ["Tous les éléments"],
            LanguageCode.VI_VN => ["Tất cả các phần tử"],
            LanguageCode.NL_NL => ["Alle elementen"],
            _ => ["All objects"],
        };
        string allName = allTranslation[0];

        // AnyOrganizationalUnits = true is the whole grant, so the level covers all units rather
        // than a listed set; AccessDenied is left as an empty string.
        string accessGranted = JsonConvert.SerializeObject(
            new DesktopAgentWithOrganizationalUnitDataAccessLevelParams
            {
                AnyOrganizationalUnits = true,
            });
            
        foreach (var groupId in groupIds)
        {
            var result = await context.UserConditionalDataAccessGroupRepository.GetAllBySystemTypeCodeAsNoTracking(new DataQuery(), groupId);
            // Only the first group returned for a system type code is used.
            UserConditionalDataAccessGroup? group = result.Data.FirstOrDefault();
            if (group is not null)
            {
                // This existence check lets the seeder run again without harm: a second run finds
                // the level and adds nothing for that group.
                if (!await context.UserConditionalDataAccessLevelRepository.ExistsByAccessLevelTypeForGroup(group.Id, DataAccessLevelType.DesktopAgentWithOrganizationalUnitDataAccessLevel))
                {
                    await context.UserConditionalDataAccessLevelRepository.AddAsync(new UserConditionalDataAccessLevel
                    {
                        UserConditionalDataAccessGroupId = group.Id,
                        Name = allName,
                        AccessLevelType = DataAccessLevelType.DesktopAgentWithOrganizationalUnitDataAccessLevel,
                        AccessDenied = "",
                        AccessGranted = accessGranted,
                    });
                }
            }
        }

        await context.CommitAsync();
    }
}
