/*
 * Registers one HelpDesk rule action type for transferring an issue's latest comment, then commits
 * it. A local factory fills in the Id, the DralaDexId, Hidden set to false and a name in four
 * languages. The call site supplies the action name, code, module, names and sort order.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using RuleActionType = Pelbefen.Domain.Entities.HelpDesk.RuleActionType;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class PelbefenIssueCommentTransferActionDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // The action code is the integer value of
            // RuleActionTypeEnum.PelbefenTransferIssueComment, and 12000 becomes the decimal
            // OrderIndex.
            var oxCommTransferAction = CreateRuleActionType(
                "PelbefenTransferIssueComment", (int)Pelbefen.Shared.RuleActionTypeEnum.PelbefenTransferIssueComment, MHModule.HelpDesk,
                "[Pelbefen] Issue latest comment transfer",
                "[Pelbefen] Przekaż ostatni komentarz zgłoszenia",
                "[Pelbefen] Ausgabe der neuesten Kommentarübertragung",
                "[Pelbefen] Transferencia del último comentario del ticket",
                12000
            );

            // The entity is only staged here and is saved by the following CommitAsync.
            await context.RuleActionTypeRepository.AddAsync(oxCommTransferAction);

            await context.CommitAsync();

            RuleActionType CreateRuleActionType(
                string actName, int actCode, MHModule module,
                string nameEn, string namePl, string nameDe, string nameEs, decimal orderIndex)
            {
                // The translation key embeds the action code, so each code gets its own name key:
                // code N yields RuleActionType_Name_N. Unlike the issue transfer action, this one
                // is created with Hidden set to false.
                return new RuleActionType
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    ActionName = actName,
                    ActionCode = actCode,
                    Module = module,
                    OrderIndex = orderIndex,
                    Hidden = false,
                    Name = Translation.CreateSystem(
                        $"RuleActionType_Name_{actCode}",
                        nameEn,
                        namePl,
                        nameDe,
                        nameEs
                    ),
                };
            }
        }
    }
}
