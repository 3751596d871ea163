/*
 * Keeps an issue's stored relation rows in line with a requested list of ids, for child issues,
 * parent issues, or persons grouped by attribute. Each method loads the existing relations and
 * splits the difference into ids to add and rows to remove. Ids found in both are left alone. New
 * rows, and any attribute values supplied for them, are queued through the repositories on the
 * shared context. Each add or remove yields an AttributeChange labelled with an issue subject or a
 * person's full name, and the method returns the collected list.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;

namespace Pelbefen.BusinessLogic.HelpDesk.Services;
using IssueRelation = Pelbefen.Domain.Entities.HelpDesk.IssueRelation;
public partial class IssueRelationService
{

    /// <summary>
    /// Links run from parentIssueId to its children: each stored relation's IssueId is a child. For
    /// example, existing children {A,B} and requested {B,C} add C, remove A and leave B untouched.
    /// </summary>
    public async Task<List<AttributeChange>> UpdateChildIssues(
        Guid parentIssueId,
        List<Guid> childIssueIds,
        List<AttributeValueForManipulationDto>? attributes = null,
        List<AttributeDefinition>? definitions = null)
    {
        List<AttributeChange> changes = [];

        List<IssueRelation> existingIssueRelations = (await this.context.IssueRelationRepository.GetIssueIssueRelation(parentIssueId)).Data;

        // An id listed twice in childIssueIds is added twice, because the check only looks at
        // stored relations.
        List<Guid> issuesToAdd = childIssueIds.Where(id => !existingIssueRelations.Any(c => c.IssueId == id)).ToList();
        List<IssueRelation> issueRelationsToRemove = existingIssueRelations.Where(c => !childIssueIds.Any(id => id == c.IssueId)).ToList();

        // Gathers the ids whose subjects are needed for change labels. Removed ids are already in
        // the existing set, so duplicates occur. A stored relation with a null IssueId throws
        // here.
        List<Guid> allGuidsIds =
        [
            .. existingIssueRelations.Select(c => c.IssueId!.Value),
            .. issuesToAdd,
            .. issueRelationsToRemove.Select(c => c.IssueId!.Value)
        ];

        List<Pelbefen.Domain.Entities.HelpDdesk.Issue> allIssues = (await this.context.IssueRepository.GetAsync(allGuidsIds)).Data;

        foreach (Guid issueId in issuesToAdd)
        {
            IssueRelation relation = new()
            {
                Id = Guid.NewGuid(),
                IssueId = issueId,
                ParentIssueId = parentIssueId,
                DralaDexId = this.context.DralaDexId,
                CreatedDate = DateTime.UtcNow
            };

            // Flattens every DTO's id list and takes the first entry for this child. Later entries
            // for the same id are ignored, and null attributes mean no attribute values are
            // written.
            IdValueWithAttributesDto? idValueWithAttributesDto = attributes?.Where(x => x.IdValueWithAttributesList != null).SelectMany(x => x.IdValueWithAttributesList).FirstOrDefault(x => x.IdValue == issueId);
            if (idValueWithAttributesDto is not null)
            {
                foreach (AttributeValueForManipulationDto attr in idValueWithAttributesDto.Attributes)
                {
                    // definitions is read without a null check, so it must be supplied whenever
                    // attributes carry entries.
                    AttributeDefinition? attributeDefinition = definitions.FirstOrDefault(x => x.Id == attr.AttributeId);
                    relation.UpdateAttributeValue(attributeDefinition, attr);
                }

                // Runs after the loop above so that every value UpdateAttributeValue placed on the
                // relation gets queued.
                foreach (IssueRelationAttributeValue issueRelationAttributeValue in relation.AttributeValues)
                {
                    await this.context.IssueRelationAttributeValueRepository.AddAsync(issueRelationAttributeValue);
                }
            }

            await this.context.IssueRelationRepository.AddAsync(relation);

            // First throws if GetAsync returned no issue for the id, for example when the id does
            // not exist.
            Pelbefen.Domain.Entities.HelpDdesk.Issue issue = allIssues.First(d => d.Id == issueId);
            changes.Add(this.AddAttribute(issueId, issue.Subject, SystemAttributeCode.IssueChildIssue));
        }

        foreach (IssueRelation relation in issueRelationsToRemove)
        {
            await this.context.IssueRelationRepository.RemoveAsync(relation.Id);
            // The relation is removed even when its issue is not found; only the change record is
            // skipped. Removal changes are keyed by the relation's Id, while additions are keyed
            // by the issue id.
            Pelbefen.Domain.Entities.HelpDdesk.Issue? issue = allIssues.FirstOrDefault(c => c.Id == relation.IssueId);
            if (issue is object)
            {
                changes.Add(this.RemoveAttribute(relation.Id, issue.Subject, SystemAttributeCode.IssueChildIssue));
            }
        }

        return changes;
    }

    /// <summary>
    /// This is the mirror of UpdateChildIssues. It reads childIssueId's links to parents and
    /// compares them on ParentIssueId rather than IssueId.
    /// </summary>
    public async Task<List<AttributeChange>> UpdateParentIssues(
        Guid childIssueId,
        List<Guid> parentIssueIds,
        List<AttributeValueForManipulationDto>? attributes = null,
        List<AttributeDefinition>? definitions = null)
    {
        List<AttributeChange> changes = [];
        List<IssueRelation> existingIssueRelations = (await this.context.IssueRelationRepository.GetParentIssueRelation(childIssueId)).Data;
        List<Guid> issuesToAdd = parentIssueIds.Where(pid => !existingIssueRelations.Any(rel => rel.ParentIssueId == pid)).ToList();
        List<IssueRelation> issueRelationsToRemove = existingIssueRelations.Where(rel => !parentIssueIds.Any(pid => pid == rel.ParentIssueId)).ToList();

        // Existing relations contribute their IssueId, which is the child itself. The subjects for
        // labels come from the added and removed parent ids. Removed rows with no ParentIssueId
        // are skipped.
        List<Guid> allGuidsIds =
        [
            .. existingIssueRelations.Select(c => c.IssueId!.Value),
            .. issuesToAdd,
            .. issueRelationsToRemove.Where(c => c.ParentIssueId.HasValue).Select(c => c.ParentIssueId!.Value)
        ];

        List<Pelbefen.Domain.Entities.HelpDdesk.Issue> allIssues = (await this.context.IssueRepository.GetAsync(allGuidsIds)).Data;

        foreach (Guid issueId in issuesToAdd)
        {
            IssueRelation relation = new()
            {
                Id = Guid.NewGuid(),
                IssueId = childIssueId,
                ParentIssueId = issueId,
                DralaDexId = this.context.DralaDexId,
                CreatedDate = DateTime.UtcNow
            };

            // Supplied attributes are matched by the parent id, not by the child.
            IdValueWithAttributesDto? idValueWithAttributesDto = attributes?.Where(x => x.IdValueWithAttributesList != null).SelectMany(x => x.IdValueWithAttributesList).FirstOrDefault(x => x.IdValue == issueId);
            if (idValueWithAttributesDto is not null)
            {
                foreach (AttributeValueForManipulationDto attr in idValueWithAttributesDto.Attributes)
                {
                    AttributeDefinition? attributeDefinition = definitions.FirstOrDefault(x => x.Id == attr.AttributeId);
                    relation.UpdateAttributeValue(attributeDefinition, attr);
                }

                foreach (IssueRelationAttributeValue issueRelationAttributeValue in relation.AttributeValues)
                {
                    await this.context.IssueRelationAttributeValueRepository.AddAsync(issueRelationAttributeValue);
                }
            }

            await this.context.IssueRelationRepository.AddAsync(relation);

            Pelbefen.Domain.Entities.HelpDdesk.Issue issue = allIssues.First(d => d.Id == issueId);
            changes.Add(this.AddAttribute(issueId, issue.Subject, SystemAttributeCode.IssueParentIssue));
        }

        foreach (IssueRelation relation in issueRelationsToRemove)
        {
            await this.context.IssueRelationRepository.RemoveAsync(relation.Id);
            Pelbefen.Domain.Entities.HelpDdesk.Issue? issue = allIssues.FirstOrDefault(c => c.Id == relation.ParentIssueId);
            if (issue is object)
            {
                changes.Add(this.RemoveAttribute(relation.Id, issue.Subject, SystemAttributeCode.IssueParentIssue));
            }
        }

        return changes;
    }

    /// <summary>
    /// Each dictionary key is an attribute id, and its person list is synced on its own, with a
    /// separate query for stored relations. An empty dictionary returns an empty list.
    /// </summary>
    public async Task<List<AttributeChange>> UpdateAttributesPersons(
        Guid issueId,
        Dictionary<Guid, List<Guid>> attributeWithPersonIds)
    {
        List<AttributeChange> changes = [];
        foreach (KeyValuePair<Guid, List<Guid>> pair in attributeWithPersonIds)
        {
            List<IssueRelation> existingPersonRelations = (await this.context.IssueRelationRepository.GetIssuePersonRelationsForAttributeWithAttributeValues(issueId, pair.Key)).Data;

            List<Guid> personsToAdd = pair.Value.Where(id => !existingPersonRelations.Any(x => x.PersonId == id)).ToList();
            List<IssueRelation> personRelationsToRemove = existingPersonRelations.Where(x => !pair.Value.Any(id => id == x.PersonId)).ToList();

            foreach (Guid id in personsToAdd)
            {
                // Unlike issue links, this relation is given no Id and no DralaDexId here.
                IssueRelation relation = new()
                {
                    IssueId = issueId,
                    PersonId = id,
                    CreatedDate = DateTime.UtcNow,
                    AttributeId = pair.Key
                };

                await this.context.IssueRelationRepository.AddAsync(relation);

                // Adds one name query for each added person.
                string personFullName = await this.context.PersonDAORepository.GetPersonFullName(id);
                changes.Add(this.AddAttribute(id, personFullName, SystemAttributeCode.IssuePersons));
            }

            foreach (IssueRelation r in personRelationsToRemove)
            {
                await this.context.IssueRelationRepository.RemoveAsync(r.Id);
                // A stored person relation without a PersonId throws here.
                string personFullName = await this.context.PersonDAORepository.GetPersonFullName(r.PersonId!.Value);
                changes.Add(this.RemoveAttribute(r.Id, personFullName, SystemAttributeCode.IssuePersons));
            }
        }

        return changes;
    }
}
