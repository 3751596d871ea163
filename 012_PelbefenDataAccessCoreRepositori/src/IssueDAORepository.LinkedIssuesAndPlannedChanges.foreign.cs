/*
 * Serves two paged issue lists, each returned as a DataAccessResult with page items, a total count
 * and a filtered count. GetLinkedIssues projects every issue with its parent, people, department
 * and relations into IssueRelatedIssueDto, after rewriting the filter through ModifyLinkedFilters.
 * GetPlannedChanges narrows issues to planned-change contexts inside a date window, the caller's
 * access levels, a configuration item list and optionally the user's own issues, then projects
 * them to PlannedChangesDto. Both call PrepareDataQuery before reading dataQuery and start every
 * query from GetEntityRepository. The items and the two counts are therefore separate database
 * queries built from the same base filters.
 */
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Utilities.DataQueries;
using Microsoft.EntityFrameworkCore;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using Pelbefen.DataAccess.Core.Helpers;
using LinqKit;
using Pelbefen.Shared;
using AutoMapper.QueryableExtensions;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Web.DTO.HelpDesk.Issue;

namespace Pelbefen.DataAccess.Core.Repositories;
public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
{
    /// <summary>
    /// Returns one page of issues as IssueRelatedIssueDto. Applying dataQuery to an anonymous
    /// projection produces the page, and an in-memory mapping then turns each row into a DTO. Apply
    /// receives dataQuery by ref, so the filtered count at the end reads dataQuery.Where as it
    /// stands after Apply, not necessarily on the object passed in.
    /// </summary>
    public new async Task<DataAccessResult<IssueRelatedIssueDto>> GetLinkedIssues(Guid id, DataQuery dataQuery)
    {
        // Runs first so that whatever it sets on dataQuery is already in place when
        // ModifyLinkedFilters reads Where, and when Apply and the filtered count use it.
        PrepareDataQuery(dataQuery);
        // This base query is reused three times, for the total count, the page and the filtered
        // count, and each use runs as its own database query.
        var entities = GetEntityRepository();
        // Counted before the linked filters are applied, so this is the unfiltered total of
        // issues.
        var entitiesCount = entities.Count();
        // The filter is rewritten before Apply runs below, and the rewritten Where is also used
        // for FilteredItemsCount.
        dataQuery.Where = ModifyLinkedFilters(dataQuery.Where);
        // Apply filters, sorts and pages this anonymous shape, so field paths in dataQuery resolve
        // against its members such as Issue, ParentIssue or Requestor. The parent and related
        // people are read as small nested objects, null when the navigation is missing.
        // RelationPersons keeps only the first relation in the relation-person context and fetches
        // its display name through a correlated subquery using PersonIdentification. An issue
        // without such a relation gets null there and no RelationPerson in the DTO.
        var mappedEntities = await entities.AsNoTracking().Select(x => new
        {
            Issue = x,
            ParentIssue = x.ParentIssue == null ? null : new
            {
                x.ParentIssue.Id,
                x.ParentIssue.IssueNumber,
                x.ParentIssue.Subject,
                x.ParentIssue.CreatedDate,
                x.ParentIssue.LastUpdateDate,
                x.ParentIssue.Affection,
                x.ParentIssue.IssueState,
                x.ParentIssue.IssuePriority,
                x.ParentIssue.PlannedStart,
                x.ParentIssue.PlannedEnd,
                x.ParentIssue.ClosedDate
            },
            Requestor = x.Requestor == null ? null : new
            {
                x.Requestor.Id,
                x.Requestor.DisplayName
            },
            Operator = x.Operator == null ? null : new
            {
                x.Operator.Id,
                x.Operator.DisplayName
            },
            LastUpdatedBy = x.LastUpdatedBy == null ? null : new
            {
                x.LastUpdatedBy.Id,
                x.LastUpdatedBy.DisplayName
            },
            Organizational = new
            {
                Department = x.Department == null ? null : new
                {
                    x.Department.Id,
                    x.Department.SystemCode
                }
            },
            Relations = x.IssueRelationIssue.Select(y => new
            {
                IssueRelationId = y.Id,
                y.Created,
                y.PersonId,
                y.ParentIssueId,
                Context = new
                {
                    y.IssueRelationContext.Id,
                    y.IssueRelationContext.Name,
                    y.IssueRelationContext.SystemCode
                }
            }),
            RelationPersons = x.IssueRelationIssue.Where(irel => irel.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.RelationPerson).Select(y => new
            {
                y.PersonId,
                DisplayName = _context.Persons.AsNoTracking().Where(p => p.PartyId == y.PersonId).Select(ConfigurationItemDAORepository.PersonIdentification).Select(p => p.Name).FirstOrDefault()
            })
            .FirstOrDefault()
        }).Apply(ref dataQuery).ToListAsync();
        // This projection runs in memory after ToListAsync, so every relation with a PersonId or
        // ParentIssueId sends its own database query.
        var resultDto = mappedEntities.Select(x => new IssueRelatedIssueDto
        {
            Id = x.Issue.Id,
            IssueNumber = x.Issue.IssueNumber,
            ParentIssue = x.ParentIssue == null ? null : new IssueRelatedMetadataIssueDto
            {
                Id = x.ParentIssue.Id,
                Number = x.ParentIssue.IssueNumber,
                Subject = x.ParentIssue.Subject,
                LastUpdatedDate = x.ParentIssue.LastUpdateDate ?? default,
                CreatedDate = x.ParentIssue.CreatedDate,
                Affection = x.ParentIssue.Affection != null ? new IdNameDto
                {
                    Id = x.ParentIssue.Affection.Id,
                    Name = x.ParentIssue.Affection.Name
                } : default,
                State = x.ParentIssue.IssueState != null ? new IdNameDto
                {
                    Id = x.ParentIssue.IssueState.Id,
                    Name = x.ParentIssue.IssueState.Name
                } : default,
                Priority = x.ParentIssue.IssuePriority != null ? new IdNameDto
                {
                    Id = x.ParentIssue.IssuePriority.Id,
                    Name = x.ParentIssue.IssuePriority.Name
                } : default
            },
            RelationPerson = x.RelationPersons == null ? null : new IdNameDto
            {
                Id = x.RelationPersons.PersonId,
                Name = x.RelationPersons.DisplayName
            },
            Requestor = x.Requestor != null ? new IdNameDto
            {
                Id = x.Requestor.Id,
                Name = x.Requestor.DisplayName ?? ""
            } : default,
            Operator = x.Operator != null ? new IdNameDto
            {
                Id = x.Operator.Id,
                Name = x.Operator.DisplayName ?? ""
            } : default,
            LastUpdatedBy = x.LastUpdatedBy != null ? new IdNameDto
            {
                Id = x.LastUpdatedBy.Id,
                Name = x.LastUpdatedBy.DisplayName ?? ""
            } : default,
            CreatedBy = x.Issue.CreatedBy != null ? new IdNameDto
            {
                Id = x.Issue.CreatedBy.Id,
                Name = x.Issue.CreatedBy.DisplayName ?? ""
            } : default,
            CreatedDate = x.Issue.CreatedDate,
            LastUpdateDate = x.Issue.LastUpdateDate,
            Department = x.Issue.IssueRelationIssue.Any() && x.Issue.Department != null ? new IdCodeDto
            {
                Id = x.Issue.Department.Id,
                Code = x.Issue.Department.SystemCode
            } : x.Organizational.Department != null ? new IdCodeDto
            {
                Id = x.Organizational.Department!.Id,
                Code = x.Organizational.Department!.SystemCode!
            } : null,
            Subject = x.Issue.Subject,
            Affection = x.Issue.Affection != null ? new IdNameDto
            {
                Id = x.Issue.Affection.Id,
                Name = x.Issue.Affection.Name
            } : default,
            State = x.Issue.IssueState != null ? new IdNameDto
            {
                Id = x.Issue.IssueState.Id,
                Name = x.Issue.IssueState.Name
            } : default,
            Priority = x.Issue.IssuePriority != null ? new IdNameDto
            {
                Id = x.Issue.IssuePriority.Id,
                Name = x.Issue.IssuePriority.Name
            } : default,
            Type = x.Issue.IssueType != null ? new IdNameDto
            {
                Id = x.Issue.IssueType.Id,
                Name = x.Issue.IssueType.Name
            } : default,
            Relations = x.Relations != null ? x.Relations.Select(ir => new IssueRelationDto
            {
                Id = ir.IssueRelationId,
                Date = ir.Created,
                Person = ir.PersonId != null ? _context.Persons.AsNoTracking().Where(p => p.PartyId == ir.PersonId).Select(ConfigurationItemDAORepository.PersonIdentification).FirstOrDefault() : new IdNameDto(),
                Issue = ir.ParentIssueId != null ? _context.Issues.AsNoTracking().Where(i => i.Id == ir.ParentIssueId).Select(IssueRepository.IssueMetadata).Single() : new IssueRelatedMetadataIssueDto(),
                Context = new IdNameDto
                {
                    Id = ir.Context.Id,
                    Name = ir.Context.Name ?? ""
                },
                Type = ir.ParentIssueId != null ? new IdNameDto(Guid.Empty, "Issue") : new IdNameDto(Guid.Empty, "Person")
            }).ToList() : null
        });
        // resultDto is a deferred Select, so its mapping runs when ToList is called here,
        // including the per-relation Person and Issue lookups. The department comes from the issue
        // itself when it has relations and a department, and otherwise from the Organizational
        // copy. Relations to a parent issue are labelled "Issue" and all others "Person", each
        // with an empty Guid id. The parent lookup uses Single, so a ParentIssueId with no
        // matching issue throws. The filtered count runs afterwards and applies the rewritten
        // Where to the unpaged base query through ApplyFeatureModifier.
        return new DataAccessResult<IssueRelatedIssueDto>
        {
            Success = true,
            Items = resultDto.ToList(),
            TotalItemsCount = entitiesCount,
            FilteredItemsCount = await entities.ApplyFeatureModifier(dataQuery.Where).CountAsync()
        };
    }

    /// <summary>
    /// Pages planned changes whose planned span lies in the date window, filtered by access levels,
    /// configuration items and, when myIssues is set, the user's own issues. Both dates are needed
    /// for any result.
    /// </summary>
    public new async Task<DataAccessResult<PlannedChangesDto>> GetPlannedChanges(Guid? userId, DateTime? startDate, DateTime? endDate, List<Guid>? configurationItemFilter, DataQuery dataQuery, bool myIssues, List<IssueDataAccessLevel>? accessLevels)
    {
        // Called with a context name before anything else reads dataQuery. Its Where and Sort are
        // later applied to the DTO projection, and its Where again to the entity count.
        PrepareDataQuery(dataQuery, "PlannedChanges");
        // Loads attribute definitions tied to the configuration item context.
        List<AttributeDefinitionEF> attributes = await _context.AttributeDefinitions.Include(x => x.AttributeContexts).ThenInclude(x => x.ObjectContext).Where(x => x.AttributeContexts.Any(ctx => ctx.ObjectContext.SystemCode == ConfigurationItemContextCode.Cidb)).AsNoTracking().ToListAsync();

        // The six issue-context codes that mark a planned change in any of its states. Their
        // number is the expected count checked below, and the ids of the loaded contexts restrict
        // every issue query in this method.
        var systemCodes = new List<string>
        {
            IssueContextCode.PlannedChange,
            IssueContextCode.ClosedPlannedChange,
            IssueContextCode.OngoingPlannedChange,
            IssueContextCode.PlannedChangeComleta,
            IssueContextCode.ClosedUnpublishedPlannedChange,
            IssueContextCode.OpenPublishedPlannedChange
        };

        // Read synchronously, ahead of the issue queries that use its ids.
        var plannedChangeTypes = _context.IssueContexts.Where(x => systemCodes.Contains(x.SystemCode)).ToList();
        // Each system code must match exactly one issue context; a missing or duplicated context
        // changes the count, and the method throws instead of quietly dropping planned changes of
        // that type.
        if (plannedChangeTypes.Count != systemCodes.Count)
        {
            // Raised before any issue is queried, so the caller receives an exception instead of a
            // partial or empty page. The message does not say which code was missing or
            // duplicated.
            throw new InvalidOperationException("Could not find all planned change types in the database");
        }

        // SingleAsync throws when no assignee relation context exists, or when more than one does.
        var issueRelationContext = await _context.IssueRelationContexts.SingleAsync(x => x.SystemCode == IssuePersonRelationContextCode.Assignee);

        // Access levels are applied first, then the window, planned-change-type and configuration
        // item filters, then GetFilterAllExpression with myIssues and userId. The window needs
        // both dates and a planned span lying entirely inside them. With a window from 1 to 31
        // March, a change planned from 30 March to 2 April is left out. A null or empty
        // configuration item list restricts nothing; otherwise an issue passes when any linked
        // configuration item is in the list. The context ids come from the in-memory list and are
        // sent to the query as values.
        var source = GetEntityRepository().Apply(Utilities.Modifiers.IssueModifiers.ApplyDataAccessFilter<IssueEF>(accessLevels))
        .Where(x => startDate != null && endDate != null && x.PlannedStart >= startDate && x.PlannedEnd <= endDate && plannedChangeTypes.Select(y => y.Id).Contains((Guid)x.IssueContextId))
        .Where(x => configurationItemFilter == null || configurationItemFilter.Count == 0 || x.ConfigurationIssue.Any(ci => configurationItemFilter.Contains(ci.ConfigurationItemId)))
        .Apply(GetFilterAllExpression<IssueEF>(myIssues, userId));

        // Total count uses the same access, window, planned-change-type, configuration item and
        // my-issues filters as the source query, but not the search filter from dataQuery.Where,
        // so it counts every planned change the user may see in the window before searching.
        var entitiesCount =
        await GetEntityRepository().Apply(Utilities.Modifiers.IssueModifiers.ApplyDataAccessFilter<IssueEF>(accessLevels))
            .Where(x => startDate != null && endDate != null && x.PlannedStart >= startDate && x.PlannedEnd <= endDate && plannedChangeTypes.Select(y => y.Id).Contains((Guid)x.IssueContextId))
            .Where(x => configurationItemFilter == null || configurationItemFilter.Count == 0 || x.ConfigurationIssue.Any(ci => configurationItemFilter.Contains(ci.ConfigurationItemId)))
            .Apply(GetFilterAllExpression<IssueEF>(myIssues, userId)).CountAsync();

        // Sorting and the search filter are applied to the projected DTOs, so the field names in
        // dataQuery must be names on PlannedChangesDto.
        var entities = source
            .Select(x => new PlannedChangesDto()
            {
                Id = x.Id,
                Subject = x.Subject,
                StartDate = x.PlannedStart ?? default,
                EndDate = x.PlannedEnd ?? default,
                OtherDates = x.IssueDate.Where(y => y.AttributeDefinition.SystemCode == IssueDateAttributeDefinitionType.DevelopmentWindowSuggestion || y.AttributeDefinition.SystemCode == IssueDateAttributeDefinitionType.Completion || y.AttributeDefinition.SystemCode == IssueDateAttributeDefinitionType.CompletionSuggestion || y.AttributeDefinition.SystemCode == IssueDateAttributeDefinitionType.IsolatedTestCompletion || y.AttributeDefinition.SystemCode == IssueDateAttributeDefinitionType.IsolatedTestCompletionSuggestion || y.AttributeDefinition.SystemCode == IssueDateAttributeDefinitionType.IsolatedTestStart || y.AttributeDefinition.SystemCode == IssueDateAttributeDefinitionType.IsolatedTestStartSuggestion || y.AttributeDefinition.SystemCode == IssueDateAttributeDefinitionType.StartDate || y.AttributeDefinition.SystemCode == IssueDateAttributeDefinitionType.EmergencyStartDate || y.AttributeDefinition.SystemCode == IssueDateAttributeDefinitionType.EmergencyEndDate)
                .Select(y => new
                {
                    y.AttributeDefinitionId,
                    y.Name,
                    y.Value
                }).ToList(),
                Number = x.IssueNumber,
                State = (x.IssueState == null ? null : new IdNameDto(x.IssueState.Id, x.IssueState.Name)) ?? new IdNameDto(),
                Type = x.IssueType != null ? new IdNameDto(x.IssueType.Id, x.IssueType.Name) : new IdNameDto(),
                Operator = x.Operator != null ? new IdNameDto(x.Operator.Id, x.Operator.DisplayName ?? "") : new IdNameDto(),
                CreatedBy = x.CreatedBy != null ? new IdNameDto(x.CreatedBy.Id, x.CreatedBy.DisplayName ?? "") : new IdNameDto(),
                CreatedDate = x.CreatedDate,
                Requestor = x.IssueRelationIssue.Any(r => r.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Requestor) ? new IdNameDto(x.IssueRelationIssue.Where(r => r.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Requestor).Select(r => r.Person!.Id).Single(), x.IssueRelationIssue.Where(r => r.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Requestor).Select(r => r.Person!.DisplayName).Single() ?? "") : new IdNameDto()
            })
            .ApplyModifier(dataQuery.Where, dataQuery.Sort);

        // Three database queries run in order: the total count above, the page items, and this
        // filtered count. The items query applies dataQuery.Where through ApplyModifier on the
        // PlannedChangesDto shape. The filtered count rebuilds the entity query and applies the
        // same Where through ApplySearchFilter on IssueEF, before the my-issues filter, so it
        // reads field names against the entity rather than the DTO. State, Type, Operator,
        // CreatedBy and Requestor fall back to an empty IdNameDto when the related row is absent,
        // and a null planned date becomes the default DateTime.
        return new DataAccessResult<PlannedChangesDto>
        {
            Success = true,
            Items = await entities.ToListAsync(),
            TotalItemsCount = entitiesCount,
            FilteredItemsCount = await GetEntityRepository()
                .Apply(Utilities.Modifiers.IssueModifiers.ApplyDataAccessFilter<IssueEF>(accessLevels))
                .Where(x => startDate != null && endDate != null && x.PlannedStart >= startDate && x.PlannedEnd <= endDate && plannedChangeTypes.Select(y => y.Id).Contains((Guid)x.IssueContextId))
                .Where(x => configurationItemFilter == null || configurationItemFilter.Count == 0 || x.ConfigurationIssue.Any(ci => configurationItemFilter.Contains(ci.ConfigurationItemId)))
                .Apply(Utilities.Modifiers.IssueModifiers.ApplySearchFilter<IssueEF>(dataQuery.Where))
                .Apply(GetFilterAllExpression<IssueEF>(myIssues, userId)).CountAsync()
        };
    }
}
