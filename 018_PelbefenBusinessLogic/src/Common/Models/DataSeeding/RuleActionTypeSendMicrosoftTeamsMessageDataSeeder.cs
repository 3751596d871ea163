/*
 * Registers the Microsoft Teams send-message rule action type by building one RuleActionType with
 * a local factory, queuing it on the repository and committing. The factory fills in the identity,
 * module, order index, hidden flag and a name translated into four languages. It sets no
 * BusinessObject, unlike the factories in other seeders that take one. No existence check runs, so
 * the add is unconditional.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Translations;
namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class RuleActionTypeSendMicrosoftTeamsMessageDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Fixed sort position 201; it is not derived from existing rows.
            decimal newOrderIndex = 201;

            // The loop below adds every entry in this list, which currently holds one.
            var actions = new List<RuleActionType>()
            {
                Create("SendMicrosoftTeamsMessage", (int)Shared.RuleActionTypeEnum.SendMicrosoftTeamsMessage, MHModule.HelpDesk, "[Microsoft Teams] Send message", "[Microsoft Teams] Wyślij wiadomość", "[Microsoft Teams] Nachricht senden", "[Microsoft Teams] Enviar mensaje", newOrderIndex, false),
            };

            foreach (var action in actions)
            {
                await context.RuleActionTypeRepository.AddAsync(action);
            }

            // save
            await context.CommitAsync();

            // A local function that captures context; C# allows calling it before its declaration.
            // The translation key is "RuleActionType_Name_" plus the numeric code, so it follows
            // the enum's int value.
            RuleActionType Create(string actName, int actCode, MHModule module, string nameEn, string namePl, string nameDe, string nameEs, decimal orderIndex, bool hidden)
            {
                return new RuleActionType
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    ActionName = actName,
                    ActionCode = actCode,
                    Module = module,
                    OrderIndex = orderIndex,
                    Hidden = hidden,
                    Name = Translation.CreateSystem("RuleActionType_Name_" + actCode, nameEn, namePl, nameDe, nameEs)
                };
            }
        }
    }
}
