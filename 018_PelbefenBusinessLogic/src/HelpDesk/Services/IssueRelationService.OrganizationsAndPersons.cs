/*
 * Brings an issue's organization, assignee person, observer person and observer group relations in
 * line with a requested list of ids and reports each change as an AttributeChange. Each method
 * loads the issue's stored relations for one relation context and splits the request into ids that
 * have no relation yet and stored relations whose id was not requested. It then adds or removes
 * those relations through the shared context's IssueRelationRepository. For each one it looks up a
 * display name for the change record. The methods share only the context field of the partial
 * class and can be called in any order.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.HelpDesk.Services
{
    using IssueRelation = Pelbefen.Domain.Entities.HelpDesk.IssueRelation;
    public partial class IssueRelationService
    {

        /// <summary>
        /// Returns one change per organization added or removed. Example: stored relations for A
        /// and B with a request of B and C adds C, removes the relation for A, and leaves B
        /// untouched.
        /// </summary>
        public async Task<List<AttributeChange>> UpdateOrganizations(Guid issueId, List<Guid> organizationsIds)
        {
            var changes = new List<AttributeChange>();

            var c = await context.IssueRelationRepository.GetIssueOrganizationRelations(issueId, OrganizationRelationContextCode.Organization);
            var existingOrganizationsIds = c.Data;

            // Each requested id is checked against every stored relation. An id that appears twice
            // in organizationsIds stays in this list twice, so it is added twice.
            var organizationsToAdd = organizationsIds
                .Where(id => !existingOrganizationsIds.Any(d => d.OrganizationId == id))
                .ToList();

            // Relation entities are kept rather than bare ids, because removal goes by the
            // relation's own Id.
            var organizationsToRemove = existingOrganizationsIds
                .Where(d => !organizationsIds.Any(id => d.OrganizationId == id))
                .ToList();

            var affectedOrganizationsIds = existingOrganizationsIds
                .Select(d => d.OrganizationId.Value)
                .Concat(organizationsToAdd)
                .Concat(organizationsToRemove.Select(d => d.OrganizationId.Value))
                .ToList();

            // New relations carry this context id, so the same Organization context query finds
            // them on the next call.
            var relationContextId = await context.IssueRelationContextRepository.GetRelationContextIdBySystemCode(OrganizationRelationContextCode.Organization);

            foreach (var serviceCompanyId in organizationsToAdd)
            {
                var newOrganizationRelation = new IssueRelation
                {
                    IssueId = issueId,
                    OrganizationId = serviceCompanyId,
                    IssueRelationContextId = relationContextId,
                    CreatedDate = DateTime.UtcNow,
                };
                await context.IssueRelationRepository.AddAsync(newOrganizationRelation);

                // The name is read with one repository call per added organization.
                var organizationName = await context.OrganizationsRepository.GetOrganizationName(serviceCompanyId);
                changes.Add(AddAttribute(serviceCompanyId, organizationName, SystemAttributeCode.IssueOrganization));
            }

            foreach (var relationToRemove in organizationsToRemove)
            {
                await context.IssueRelationRepository.RemoveAsync(relationToRemove.Id);

                // The explicit cast throws InvalidOperationException if the stored relation has no
                // OrganizationId.
                var organizationName = await context.OrganizationsRepository.GetOrganizationName((Guid)relationToRemove.OrganizationId);
                changes.Add(RemoveAttribute(relationToRemove.OrganizationId, organizationName, SystemAttributeCode.IssueOrganization));
            }

            return changes;
        }

        /// <summary>
        /// The assignee context record is fetched by system code, and its Id scopes both the stored
        /// relations and the new ones.
        /// </summary>
        public async Task<List<AttributeChange>> UpdateAssigneePersons(Guid issueId, List<Guid> personIds)
        {
            var changes = new List<AttributeChange>();

            var assigneeContextResult = await context.IssueRelationContextRepository.GetBySystemCodeAsync(IssuePersonRelationContextCode.Assignee);
            var assigneeContext = assigneeContextResult.Data.FirstOrDefault();

            // Only relations under the assignee context are compared, so the same person linked as
            // an observer is not touched here.
            var existingRelationsResult = await context.IssueRelationRepository.GetIssuePersonRelations(issueId, assigneeContext.Id);
            var existingPersonsIds = existingRelationsResult.Data;

            var personsToAdd = personIds
                .Where(id => !existingPersonsIds.Any(d => d.PersonId == id))
                .ToList();

            var personsToRemove = existingPersonsIds
                .Where(d => !personIds.Any(id => id == d.PersonId))
                .ToList();

            var affectedPersonsIds = existingPersonsIds
                .Select(d => d.PersonId.Value)
                .Concat(personsToAdd)
                .Concat(personsToRemove.Select(d => d.PersonId.Value))
                .ToList();

            // All person records needed by both loops are read in one no-tracking query instead of
            // one lookup per person.
            var allPersons = (await context.PersonDAORepository.GetAsNoTrackingAsync(affectedPersonsIds, new DataQuery())).Data;

            foreach (var personId in personsToAdd)
            {
                var newRelation = new IssueRelation
                {
                    Id = Guid.NewGuid(),
                    IssueId = issueId,
                    PersonId = personId,
                    DralaDexId = context.DralaDexId,
                    IssueRelationContextId = assigneeContext.Id,
                    CreatedDate = DateTime.UtcNow
                };
                await context.IssueRelationRepository.AddAsync(newRelation);

                // First throws InvalidOperationException if the batch query returned no record for
                // this person.
                var personRecord = allPersons.First(d => d.Id == personId);
                changes.Add(AddAttribute(personId, personRecord.FullName, SystemAttributeCode.IssueAssigneePerson));
            }

            foreach (var relation in personsToRemove)
            {
                await context.IssueRelationRepository.RemoveAsync(relation.Id);

                var personRecord = allPersons.First(d => d.Id == relation.PersonId);
                // The delete record is built inline: it holds the previous person id and name and
                // sets no new value.
                changes.Add(new AttributeChange
                {
                    SystemAttributeCode = SystemAttributeCode.IssueAssigneePerson,
                    PreviousValueId = relation.PersonId,
                    PreviousValueText = personRecord.FullName,
                    ChangeType = AttributeChangeType.Delete
                });
            }

            return changes;
        }

        /// <summary>
        /// Works like the assignee update, but gets the observer context id directly and reads each
        /// person's full name with its own repository call.
        /// </summary>
        public async Task<List<AttributeChange>> UpdateObserverPersons(Guid issueId, List<Guid> personIds)
        {
            var changes = new List<AttributeChange>();

            var observerContextId = await context.IssueRelationContextRepository.GetRelationContextIdBySystemCode(IssuePersonRelationContextCode.Observer);

            var existingRelationsResult = await context.IssueRelationRepository.GetIssuePersonRelations(issueId, observerContextId);
            var existingRelations = existingRelationsResult.Data;

            // Example: stored observers P1 and P2 with a request of P2 gives P1's relation to
            // remove and nothing to add. An empty request removes every stored observer.
            var personsToAdd = personIds
                .Where(id => !existingRelations.Any(d => d.PersonId == id))
                .ToList();

            var relationsToRemove = existingRelations
                .Where(d => !personIds.Any(id => id == d.PersonId))
                .ToList();

            var affectedPersonsIds = existingRelations
                .Select(d => d.PersonId.Value)
                .Concat(personsToAdd)
                .Concat(relationsToRemove.Select(d => d.PersonId.Value))
                .ToList();

            foreach (var id in personsToAdd)
            {
                var newRelation = new IssueRelation
                {
                    Id = Guid.NewGuid(),
                    IssueId = issueId,
                    PersonId = id,
                    DralaDexId = context.DralaDexId,
                    IssueRelationContextId = observerContextId,
                    CreatedDate = DateTime.UtcNow
                };
                // The relation gets a fresh Guid, the issue, the person, the context's DralaDexId
                // and the observer context id.
                await context.IssueRelationRepository.AddAsync(newRelation);

                var personFullName = await context.PersonDAORepository.GetPersonFullName(id);
                changes.Add(AddAttribute(id, personFullName, SystemAttributeCode.IssueObserverPerson));
            }

            foreach (var relation in relationsToRemove)
            {
                await context.IssueRelationRepository.RemoveAsync(relation.Id);
                await context.IssueRelationRepository.RemoveAsync(relation.Id);
                // The name is looked up after removal, which works because it comes from the
                // person repository and not from the relation.
                var personFullName = await context.PersonDAORepository.GetPersonFullName(relation.PersonId);
                changes.Add(RemoveAttribute(relation.PersonId, personFullName, SystemAttributeCode.IssueObserverPerson));
            }

            return changes;
        }

        /// <summary>
        /// Applies the same diff to user groups under the ObserverGroup context, matching on
        /// UserGroupId instead of PersonId.
        /// </summary>
        public async Task<List<AttributeChange>> UpdateObserverGroups(Guid issueId, List<Guid> groupIds)
        {
            var changes = new List<AttributeChange>();

            var observergroupContextId = await context.IssueRelationContextRepository.GetRelationContextIdBySystemCode(IssueUserGroupRelationContextCode.ObserverGroup);

            var existingRelationsResult = await context.IssueRelationRepository.GetIssueUserGroupRelations(issueId, observergroupContextId);
            var existingRelations = existingRelationsResult.Data;

            // A requested group id is added only if no stored observer-group relation has that
            // UserGroupId.
            var groupsToAdd = groupIds
                .Where(id => !existingRelations.Any(d => d.UserGroupId == id))
                .ToList();

            var relationsToRemove = existingRelations
                .Where(d => !groupIds.Any(id => id == d.UserGroupId))
                .ToList();

            foreach (var id in groupsToAdd)
            {
                var newRelation = new IssueRelation
                {
                    Id = Guid.NewGuid(),
                    IssueId = issueId,
                    UserGroupId = id,
                    DralaDexId = context.DralaDexId,
                    IssueRelationContextId = observergroupContextId,
                    CreatedDate = DateTime.UtcNow
                };
                await context.IssueRelationRepository.AddAsync(newRelation);

                // Each added group's name is read with its own repository call for the change
                // record.
                var groupName = await context.UserGroupRepository.GetUserGroupName(id);
                changes.Add(AddAttribute(id, groupName, SystemAttributeCode.IssueObserverGroup));
            }

            foreach (var relation in relationsToRemove)
            {
                await context.IssueRelationRepository.RemoveAsync(relation.Id);

                var groupName = await context.UserGroupRepository.GetUserGroupName(relation.UserGroupId.GetValueOrDefault());
                // The nullable UserGroupId is passed as the previous value id, while the name
                // lookup above received the unwrapped value.
                changes.Add(RemoveAttribute(relation.UserGroupId, groupName, SystemAttributeCode.IssueObserverGroup));
            }

            return changes;
        }
    }
}
