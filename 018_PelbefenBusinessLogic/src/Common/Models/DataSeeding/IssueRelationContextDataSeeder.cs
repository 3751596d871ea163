/*
 * Creates six system issue relation contexts: observer, assignee and new person for people;
 * subcontractor and organization for organizations; and content attachment for documents. Each
 * gets a name in the context's user language. CreateContext fills the fields the six share, and
 * all six are committed together.
 */
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class IssueRelationContextDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DataAccess.Core.Context.DAOContext context)
        {
            var userLanguge = context.UserLanguage;

            // All labels default to English for any language other than en_US, pl_PL or de_DE.
            string observerLabel = "Observer";
            string assigneeLabel = "Assignee";
            string newPersonLabel = "New person";
            string subcontractorLabel = "Subcontractor";
            string organizationLabel = "Organization";
            string attachmentContentLabel = "Attachment (content)";

            // The EN_US branch assigns the same values as the defaults above, so English users and
            // users of unlisted languages get identical labels.
            if (userLanguge == LanguageCode.EN_US)
            {
                observerLabel = "Observer";
                assigneeLabel = "Assignee";
                newPersonLabel = "New person";
                subcontractorLabel = "Subcontractor";
                organizationLabel = "Organization";
                attachmentContentLabel = "Attachment (content)";
            }
            else if (userLanguge == LanguageCode.PL_PL)
            {
                observerLabel = "Obserwator";
                assigneeLabel = "Opiekun";
                newPersonLabel = "Nowa osoba";
                subcontractorLabel = "Podwykonawca";
                organizationLabel = "Organizacja";
                attachmentContentLabel = "Załącznik (zawartość)";
            }
            else if (userLanguge == LanguageCode.DE_DE)
            {
                observerLabel = "Beobachter";
                assigneeLabel = "Wächter";
                newPersonLabel = "Neue Person";
                subcontractorLabel = "Subunternehmer";
                organizationLabel = "Organisation";
                attachmentContentLabel = "Anhang (Inhalt)";
            }

            var observerContext = CreateContext(context, observerLabel, IssuePersonRelationContextCode.Observer, IssueRelationType.PersonToIssueRelation);
            var assigneeContext = CreateContext(context, assigneeLabel, IssuePersonRelationContextCode.Assignee, IssueRelationType.PersonToIssueRelation);
            var newPersonContext = CreateContext(context, newPersonLabel, IssuePersonRelationContextCode.NewPerson, IssueRelationType.PersonToIssueRelation);
            // The subcontractor label is paired with
            // OrganizationRelationContextCode.ServiceCompany, so the displayed name and the system
            // code use different terms.
            var serviceCompanyContext = CreateContext(context, subcontractorLabel, OrganizationRelationContextCode.ServiceCompany, IssueRelationType.OrganizationToIssueRelation);
            var organizationContext = CreateContext(context, organizationLabel, OrganizationRelationContextCode.Organization, IssueRelationType.OrganizationToIssueRelation);
            var contentAttachmentContext = CreateContext(context, attachmentContentLabel, IssueAttachmentRelationContextCode.ContentAttachment, IssueRelationType.DocumentToIssueRelation);

            // The add order differs from the creation order above, with the new person context
            // added last. All six are saved by the one commit that follows.
            await context.IssueRelationContextRepository.AddAsync(observerContext);
            await context.IssueRelationContextRepository.AddAsync(assigneeContext);
            await context.IssueRelationContextRepository.AddAsync(serviceCompanyContext);
            await context.IssueRelationContextRepository.AddAsync(organizationContext);
            await context.IssueRelationContextRepository.AddAsync(contentAttachmentContext);
            await context.IssueRelationContextRepository.AddAsync(newPersonContext);
            await context.CommitAsync();
        }

        /// <summary>
        /// Each context gets a new Guid and UserDefined false. The relation type is stored as the
        /// byte value of the enum.
        /// </summary>
        private static IssueRelationContext CreateContext(DataAccess.Core.Context.DAOContext context, string name, Guid systemCode, IssueRelationType type)
        {
            return new IssueRelationContext()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = name,
                UserDefined = false,
                SystemCode = systemCode,
                RelationType = (byte)type
            };
        }
    }
}
