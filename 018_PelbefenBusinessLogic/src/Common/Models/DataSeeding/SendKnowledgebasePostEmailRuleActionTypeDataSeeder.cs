/*
 * Adds one help desk rule action type for the Issue business object, with its display name in four
 * languages, and commits it. The static factory builds the entity and its system translation, and
 * the seeding method saves what it returns.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared.Common;
using System;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class SendKnowledgebasePostEmailRuleActionTypeDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            int actionCode = 138;
            string actionName = "SendKnowledgebasePostEmail";
            // With code 138 the translation key becomes "RuleActionType_Name_138". Order index
            // 15000 and hidden false are passed through unchanged.
            RuleActionType sendKnowledgebasePostEmailRuleActionType = CreateRuleActionType(context, actionName, actionCode, MHModule.HelpDesk, BusinessObjectType.Issue, "Send an email", "Wyślij wiadomość Email", "Senden einer E-Mail", "Enviar un correo electrónico", 15000, false);
            await context.RuleActionTypeRepository.AddAsync(sendKnowledgebasePostEmailRuleActionType);
            await context.CommitAsync();
        }
        static RuleActionType CreateRuleActionType(DAOContext context, string actName, int actCode, MHModule module, BusinessObjectType businessObject, string nameEn, string namePl, string nameDe, string nameEs, decimal orderIndex, bool hidden)
        {
            // Each call creates a new Guid, and the module enum is stored as a nullable int.
            return new RuleActionType()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                ActionName = actName,
                ActionCode = actCode,
                Module = module,
                BusinessObject = (int?)businessObject,
                OrderIndex = orderIndex,
                Hidden = hidden,
                Name = Translation.CreateSystem($"{nameof(RuleActionType)}_{nameof(RuleActionType.Name)}_{actCode}", nameEn, namePl, nameDe, nameEs)
            };
        }
    }
}
