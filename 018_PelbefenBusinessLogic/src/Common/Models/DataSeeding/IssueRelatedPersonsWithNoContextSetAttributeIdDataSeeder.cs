/*
 * Backfills AttributeId on issue-person relations that have neither a context nor an attribute id.
 * It points every such relation at the IssuePersons system attribute and commits once after all
 * edits.
 */
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class IssueRelatedPersonsWithNoContextSetAttributeIdDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DataAccess.Core.Context.DAOContext context)
        {
            var issuePersonRelations = (await context.IssueRelationRepository.GetAllIssuePersonRelationsWithNoContextAndNoAttibuteId()).Data;
            var issuePersonAttribute = await context.AttributeDefinitionDAORepository.GetSystemAttributeBySystemCode(SystemAttributeCode.IssuePersons);

            foreach (var issuePersonRelation in issuePersonRelations)
            {
                // Every matched relation gets the same attribute id, and it is read once before
                // the loop.
                issuePersonRelation.AttributeId = issuePersonAttribute.Id;
                await context.IssueRelationRepository.EditAsync(issuePersonRelation);
            }

            await context.CommitAsync();
        }
    }
}
