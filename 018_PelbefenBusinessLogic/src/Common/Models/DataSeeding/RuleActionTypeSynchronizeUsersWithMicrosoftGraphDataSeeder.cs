/*
 * Seeds the user-management action type that synchronizes users through Microsoft Graph, at sort
 * position 5111, right after the Google Workspace type at 5110. The structure matches that seeder:
 * a one-entry list, an add loop, a single commit and a local Create that binds every action to the
 * Person business object.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Translations;
namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class RuleActionTypeSynchronizeUsersWithMicrosoftGraphDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // The value is fixed, not derived from existing rows, and no existence check runs
            // before the add.
            decimal newOrderIndex = 5111;

            var actions = new List<RuleActionType>()
            {
                Create("SynchronizeUsersWithMicrosoftGraph", (int)Shared.RuleActionTypeEnum.SynchronizeUsersWithMicrosoftGraph, MHModule.UserManagement, "[Microsoft Graph] Synchronize users database", "[Microsoft Graph] Synchronizuj bazę użytkowników", "[Microsoft Graph] Benutzerdatenbank synchronisieren", " [Microsoft Graph] Sincronizar la base de datos de usuarios", newOrderIndex, false),
            };

            // Each list entry is queued separately, and nothing is saved until CommitAsync.
            foreach (var action in actions)
            {
                await context.RuleActionTypeRepository.AddAsync(action);
            }

            // save
            await context.CommitAsync();

            // Captures context for DralaDexId and always sets BusinessObject to Person. The
            // translation key is "RuleActionType_Name_" plus the enum's int value.
            RuleActionType Create(string actName, int actCode, MHModule module, string nameEn, string namePl, string nameDe, string nameEs, decimal orderIndex, bool hidden)
            {
                return new RuleActionType
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    ActionName = actName,
                    ActionCode = actCode,
                    Module = module,
                    BusinessObject = (int)BusinessObjectType.Person,
                    OrderIndex = orderIndex,
                    Hidden = hidden,
                    Name = Translation.CreateSystem("RuleActionType_Name_" + actCode, nameEn, namePl, nameDe, nameEs)
                };
            }
        }
    }
}
