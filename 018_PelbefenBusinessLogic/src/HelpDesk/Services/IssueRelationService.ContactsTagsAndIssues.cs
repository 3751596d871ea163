/*
 * Brings an issue's links to reporter-organization contacts, tags and child issues in line with a
 * requested list of ids, and returns one AttributeChange for each link added or removed. Each
 * method loads the existing links, splits the ids into those to add and those to remove, runs the
 * add loop, and then runs the remove loop. All three share the context's repositories and stamp
 * new rows with its DralaDexId.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Tags;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.Services;
using IssueRelation = Pelbefen.Domain.Entities.HelpDesk.IssueRelation;

public partial class IssueRelationService
{
    

    public async Task<List<AttributeChange>> UpdateReporterOrganizationContacts(Guid issueId, List<Guid> contactIds)
    {
        List<AttributeChange> changes = new List<AttributeChange>();

        var reporterOrganizationContactRelationContextId = await context.IssueRelationContextRepository
      .GetRelationContextIdBySystemCode(IssueContactRelationContextCode.ReporterOrganizationContact);

        // Only relations under the reporter-organization-contact relation context are loaded, so
        // contact links in other contexts are never added or removed here.
        var existingRelations = (await context.IssueRelationRepository.GetIssueContactRelations(
      issueId,
      reporterOrganizationContactRelationContextId
  )).Data;

        // A set difference in both directions: existing {A,B} with requested {B,C} gives C to add
        // and A to remove, and leaves B untouched. An empty request removes every existing link. A
        // requested id listed twice that is not yet linked is added twice.
        var contactsToAdd = contactIds
      .Where(id => !existingRelations.Any(d => d.ContactId == id))
      .ToList();

        var relationsToRemove = existingRelations
      .Where(d => !contactIds.Any(id => id == d.ContactId))
      .ToList();

        var allContacts = existingRelations
      .Select(d => d.ContactId.Value)
      .Concat(contactsToAdd)
      .Concat(relationsToRemove.Select(d => d.ContactId.Value))
      .ToList();

        foreach (var contactId in contactsToAdd)
        {
          var relation = new IssueRelation
          {
            Id = Guid.NewGuid(),
            IssueId = issueId,
            ContactId = contactId,
            DralaDexId = this.context.DralaDexId,
            IssueRelationContextId = reporterOrganizationContactRelationContextId,
            CreatedDate = DateTime.UtcNow
          };
          await this.context.IssueRelationRepository.AddAsync(relation);
          // Each added contact's name is looked up one at a time, so the change record can show a
          // readable value next to the id.
          var contactName = await context.ContactRepository.GetContactName(contactId);
          changes.Add(AddAttribute(contactId,
          contactName,
          SystemAttributeCode.IssueReporterOrganizationContact));
        }

        foreach (var relation in relationsToRemove)
        {
          await this.context.IssueRelationRepository.RemoveAsync(relation.Id);
          await this.context.IssueRelationRepository.RemoveAsync(relation.Id);
          // GetValueOrDefault turns a null ContactId into Guid.Empty for the name lookup.
          var contactName = await context.ContactRepository.GetContactName(relation.ContactId.GetValueOrDefault());
          changes.Add(RemoveAttribute(relation.ContactId,
              contactName,
              SystemAttributeCode.IssueReporterOrganizationContact));
        }

        return changes;
    }

    public async Task<List<AttributeChange>> UpdateTags(Guid issueId, List<Guid> tagIds)
    {
      List<AttributeChange> changes = new List<AttributeChange>();
      // Existing tag links are read without tracking, and the rows to delete are then removed by
      // Id through RemoveAsync.
      var existingTags = (await context.IssueTag.GetAllForIssueNoTrackingAsync(issueId, new DataQuery())).Data;

      // This uses the same two-way difference as the contact update, but it compares TagId values.
      var tagsToAdd = tagIds
        .Where(id => !existingTags.Any(d => d.TagId == id))
        .ToList();

      var tagsToRemove = existingTags
        .Where(d => !tagIds.Any(id => id == d.TagId))
        .ToList();

      var allTags = existingTags
        .Select(d => d.TagId)
        .Concat(tagsToAdd)
        .Concat(tagsToRemove.Select(d => d.TagId))
        .ToList();

      // Titles for every involved tag are fetched in one batch, so each loop reads its title from
      // memory instead of querying once per tag.
      var allTagsTitles = await context.Tag.GetAsync(allTags, new DataQuery());

      foreach (var tagId in tagsToAdd)
      {
        var relation = new IssueTag
        {
          Id = Guid.NewGuid(),
          IssueId = issueId,
          TagId = tagId,
          DralaDexId = this.context.DralaDexId
        };
        await this.context.IssueTag.AddAsync(relation);
        // First expects each added tag id to be among the fetched titles.
        var tag = allTagsTitles.Data.First(d => d.Id == tagId);
        changes.Add(AddAttribute(tagId, tag.Title, SystemAttributeCode.IssueTags));
      }

      foreach (var relation in tagsToRemove)
      {
        await this.context.IssueTag.RemoveAsync(relation.Id);
        var tag = allTagsTitles.Data.First(d => d.Id == relation.TagId);
        changes.Add(RemoveAttribute(relation.TagId, tag.Title, SystemAttributeCode.IssueTags));
      }

      return changes;
    }

    public async Task<List<AttributeChange>> UpdateIssues(
    Guid parentIssueId,
    List<Guid> issueIds,
    List<AttributeValueForManipulationDto> attributes = null,
    List<AttributeDefinition> definitions = null)
    {
      List<AttributeChange> changes = new List<AttributeChange>();

      // The existing links are those whose ParentIssueId is the given issue, and each link's
      // IssueId identifies a child.
      var existingIssueRelations = (await context.IssueRelationRepository
          .GetIssueIssueRelation(parentIssueId)).Data;

      var issuesToAdd = issueIds
          .Where(id => !existingIssueRelations.Any(c => c.IssueId == id))
          .ToList();

      var issueRelationsToRemove = existingIssueRelations
          .Where(c => !issueIds.Any(id => id == c.IssueId))
          .ToList();

      var allIssues = existingIssueRelations
          .Select(c => c.IssueId.Value)
          .Concat(issuesToAdd)
          .Concat(issueRelationsToRemove.Select(c => c.IssueId.Value))
          .ToList();

      // Subjects for every involved child issue are loaded in one batch for the change records
      // below.
      var allIssuesData = (await context.IssueRepository.GetAsync(allIssues)).Data;

      foreach (var issueId in issuesToAdd)
      {
        var relation = new IssueRelation
        {
          Id = Guid.NewGuid(),
          IssueId = issueId,
          ParentIssueId = parentIssueId,
          DralaDexId = this.context.DralaDexId,
          CreatedDate = DateTime.UtcNow
        };

        // Assign attributes if provided
        var attributesForIssue = attributes?
            .Where(x => x.IdValueWithAttributesList != null)
            .SelectMany(x => x.IdValueWithAttributesList)
            .FirstOrDefault(x => x.IdValue == issueId);
        // An attribute entry is used only when its IdValue equals this child's id. If several
        // entries match, the first one across all attribute rows wins.
        if (attributesForIssue != null)
        {
          foreach (var attr in attributesForIssue.Attributes)
          {
            var attrDef = definitions.FirstOrDefault(x => x.Id == attr.AttributeId);
            // The matching definition is looked up by AttributeId, and UpdateAttributeValue fills
            // relation.AttributeValues, which the next loop adds to their own repository.
            relation.UpdateAttributeValue(attrDef, attr);
          }
          foreach (var attrValue in relation.AttributeValues)
          {
            await context.IssueRelationAttributeValueRepository.AddAsync(attrValue);
          }
        }

        await this.context.IssueRelationRepository.AddAsync(relation);

        // Get issue name for change tracking
        var issue = allIssuesData.First(d => d.Id == issueId);
        // First expects each added child issue to be among the loaded issues.
        changes.Add(AddAttribute(issueId, issue.Subject, SystemAttributeCode.IssueIssue));
      }

      foreach (var relation in issueRelationsToRemove)
      {
        await this.context.IssueRelationRepository.RemoveAsync(relation.Id);

        // Get issue name for change tracking
        var issue = allIssuesData.FirstOrDefault(c => c.Id == relation.IssueId);
        // On removal a missing issue is tolerated: the link is still removed, but no change record
        // is produced for it.
        if (issue != null)
        {
          changes.Add(RemoveAttribute(relation.IssueId, issue.Subject, SystemAttributeCode.IssueIssue));
        }
      }

      return changes;
    }

  }
