/*
 * Moves each issue type's plain-text name into a translation keyed from the old name as
 * IssueType_{old name}_Name. This happens only where no translation exists yet and old text is
 * present. Rows already done are skipped, and one commit saves every edit.
 */
using System.Threading.Tasks;
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class UserTranslationsDataSeeder_IssueType : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var issueTypes = await context.IssueTypeRepository.GetAllAsync(new DataQuery().AddWith("Name.Entries"));
        foreach (var issueType in issueTypes.Data)
        {
            if (issueType.Name == null && issueType.NameOld != null)
            {
                issueType.Name = Translation.Create($"IssueType_{issueType.NameOld}_Name", issueType.NameOld, issueType.NameOld);
                await context.IssueTypeRepository.EditAsync(issueType);
            }
        }

        await context.CommitAsync();
    }
}
