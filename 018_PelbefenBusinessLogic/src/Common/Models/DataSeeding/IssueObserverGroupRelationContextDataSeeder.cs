/*
 * Creates the system issue relation context for observer groups. Its name follows the context's
 * user language, and it uses the user-group-to-issue relation type.
 * IssueObserverGroupMigrationDataSeeder later looks this context up by its system code.
 */
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class IssueObserverGroupRelationContextDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DataAccess.Core.Context.DAOContext context)
        {
            var userLanguge = context.UserLanguage;

            // Only EN_US, PL_PL and DE_DE get a name; any other language keeps this empty string
            // as the context name.
            string name = "";
            if (userLanguge == LanguageCode.EN_US)
            {
                name = "Observer group";
            }
            else if (userLanguge == LanguageCode.PL_PL)
            {
                name = "Grupa obserwatorów";
            }
            else if (userLanguge == LanguageCode.DE_DE)
            {
                name = "Beobachtergruppe";
            }

            // IssueUserGroupRelationContextCode.ObserverGroup is the code by which other seeders
            // resolve this context's id.
            var relationContext = IssueRelationContext.CreateSystem(
                name,
                IssueUserGroupRelationContextCode.ObserverGroup,
                IssueRelationType.UserGroupToIssueRelation,
                context.DralaDexId);

            await context.IssueRelationContextRepository.AddAsync(relationContext);

            await context.CommitAsync();
        }
    }
}
