/*
 * Registers the HelpDesk issue-transfer rule action type and commits it, using the same shape of
 * local factory as the comment transfer seeder. The entity gets a new Id, the context's
 * DralaDexId, OrderIndex 13000 and a translated name keyed by its action code.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using RuleActionType = Pelbefen.Domain.Entities.HelpDesk.RuleActionType;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class PelbefenIssueTransferActionDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // The action code comes from RuleActionTypeEnum.PelbefenTransferIssue. The action name
            // and the four display names carry their own prefixes.
            var elrenoOxTransferAction = CreateRuleActionType(
                "ElrenoPelbefenTransferIssue", (int)Pelbefen.Shared.RuleActionTypeEnum.PelbefenTransferIssue, MHModule.HelpDesk,
                "[KR] [Pelbefen] Issue transfer",
                "[KR] [Pelbefen] Przekaż zgłoszenie",
                "[KR] [Pelbefen] Ausgabe übertragen",
                "[KR] [Pelbefen] Transferencia del ticket",
                13000
            );

            await context.RuleActionTypeRepository.AddAsync(elrenoOxTransferAction);

            await context.CommitAsync();

            RuleActionType CreateRuleActionType(
                string actName, int actCode, MHModule module,
                string nameEn, string namePl, string nameDe, string nameEs, decimal orderIndex)
            {
                // Hidden is true for every action this factory builds. That is its one difference
                // from the comment transfer factory, apart from the values passed in.
                return new RuleActionType
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    ActionName = actName,
                    ActionCode = actCode,
                    Module = module,
                    OrderIndex = orderIndex,
                    Hidden = true,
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
