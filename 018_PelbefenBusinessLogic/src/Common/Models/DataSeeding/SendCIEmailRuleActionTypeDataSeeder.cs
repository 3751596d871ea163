/*
 * Adds one rule action type, SendCIEmail with action code 155, for the CMDB module, with a system
 * translation of its display name in English, Polish, German and Spanish, and saves it with one
 * commit.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class SendCIEmailRuleActionTypeDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // The business object is passed as the raw enum value 9, with order index 5000 and
            // Hidden false.
            RuleActionType actSendCIEmail = CreateActionType("SendCIEmail", 155, MHModule.CMDB, (BusinessObjectType)9, "Send an email", "Wyślij wiadomość Email", "Senden einer E-Mail", "Enviar un correo electrónico", 5000, false, context);
            await context.RuleActionTypeRepository.AddAsync(actSendCIEmail);
            await context.CommitAsync();
        }

        /// <summary>
        /// Builds the row with a fresh Guid and the context's DralaDexId. The translated name is
        /// created under a key built from the action code, so code 155 gives
        /// RuleActionType_Name_155, with the four texts passed in English, Polish, German, Spanish
        /// order.
        /// </summary>
        private static RuleActionType CreateActionType(string actName, int actCode, MHModule module, BusinessObjectType businessObject, string nameEn, string namePl, string nameDe, string nameEs, decimal orderIndex, bool hidden, DAOContext context)
        {
            return new RuleActionType
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                ActionName = actName,
                ActionCode = actCode,
                Module = module,
                BusinessObject = (int)businessObject,
                OrderIndex = orderIndex,
                Hidden = hidden,
                Name = Domain.Entities.Translations.Translation.CreateSystem($"RuleActionType_Name_{actCode}", nameEn, namePl, nameDe, nameEs),
            };
        }
    }
}
