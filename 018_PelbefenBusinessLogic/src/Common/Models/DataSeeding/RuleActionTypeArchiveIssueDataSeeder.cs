/*
 * Adds the visible ArchiveIssue system rule action type for HelpDesk issues, named in English,
 * Polish, German and Spanish. It uses the fixed order index 2320 rather than one computed from
 * existing rows, then commits.
 */
using Pelbefen.Shared;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class RuleActionTypeArchiveIssueDataSeeder : IDataSeeder
    {
        public async System.Threading.Tasks.Task SeedDataAsync(DAOContext context)
        {
            // Because the position is fixed, the result does not depend on which other action
            // types are already stored.
            int orderIndex = 2320;

            var archiveIssueAction = RuleActionType.CreateSystem(dralaDexId: context.DralaDexId, actName: RuleActionTypeEnum.ArchiveIssue.ToString(),
               actCode: RuleActionTypeEnum.ArchiveIssue, module: MHModule.HelpDesk, businessObject: BusinessObjectType.Issue,
               nameEn: "Archive issue", namePl: "Zarchiwizuj zgłoszenie", nameDe: "Vorgang archivieren", nameEs: "Archivar ticket",
               orderIndex: orderIndex, hidden: false);

            await context.RuleActionTypeRepository.AddAsync(archiveIssueAction);

            await context.CommitAsync();
        }
    }
}
