/*
 * Creates one system IssueRelationContext for the JiraAssignee person-to-issue relation, named in
 * the context's user language, then stores and commits it.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class IssueJiraAssigneeRelationContextDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var lang = context.UserLanguage;
            LanguageCode langEn = LanguageCode.EN_US;
            LanguageCode langPl = LanguageCode.PL_PL;
            LanguageCode langDe = LanguageCode.DE_DE;
            // Only English, Polish and German set a name. The checks are separate ifs, and any
            // other language keeps this initial value.
            string name = "";
            if (lang == langEn)
                name = "JIRA Assignee";
            if (lang == langPl)
                name = "Opiekun JIRA";
            if (lang == langDe)
                name = "JIRA-Bearbeiter";

            // CreateSystem receives the name, the JiraAssignee code, the PersonToIssueRelation
            // type and the DralaDexId.
            var issueRelationContext = IssueRelationContext.CreateSystem(name, IssuePersonRelationContextCode.JiraAssignee, Shared.IssueRelationType.PersonToIssueRelation, context.DralaDexId);
            await context.IssueRelationContextRepository.AddAsync(issueRelationContext);
            await context.CommitAsync();
        }
    }
}
