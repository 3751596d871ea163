/*
 * Inserts the AddIssueWorkTime rule action type, code 145, for HelpDesk issues at the fixed order
 * index 6600. A local factory builds the entity together with its four-language name translation,
 * and the result is then added and committed.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class RuleActionTypeAddIssueWorkTimeDataSeeder : IDataSeeder
    {
        public async System.Threading.Tasks.Task SeedDataAsync(DAOContext context)
        {
            var addIssueWorkTime = RuleActionType(context, "AddIssueWorkTime", 145, MHModule.HelpDesk, BusinessObjectType.Issue,
                en: "Add issue work time",
                pl: "Zarejestruj czas pracy",
                de: "Problembearbeitungszeit hinzufügen", 
                es: "Agregar tiempo de trabajo al ticket",
                orderIndex: 6600);

            await context.RuleActionTypeRepository.AddAsync(addIssueWorkTime);

            await context.CommitAsync();
        }

        /// <summary>
        /// Builds a RuleActionType with a new Guid and the context's DralaDexId. The translation
        /// key is derived from the code, so 145 yields RuleActionType_Name_145. Hidden defaults to
        /// false when the caller omits it.
        /// </summary>
        private static RuleActionType RuleActionType(DAOContext context, string name, int code, MHModule module, BusinessObjectType bo, string en, string pl, string de, string es, decimal orderIndex, bool hidden = false) => new RuleActionType
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            ActionName = name,
            ActionCode = code,
            Module = module,
            BusinessObject = (int)bo,
            OrderIndex = orderIndex,
            Hidden = hidden,
            Name = Translation.CreateSystem(key: $"RuleActionType_Name_{code}",
                en: en, pl: pl, de: de, es: es)
        };
    }
}
