/*
 * Answers an issue list request: it widens the requested include paths so that lookup names load
 * with their translations, checks read access to any issue the list is anchored to, and then runs
 * one repository query chosen by the first filter that is set. The loaded issue entities are then
 * changed in place. Relation rows are split into typed lists, and optional flags add dictionary
 * display text, the last comment and a new-comment marker. Each entity is finally mapped to
 * IssueDto, and its lookup names are translated into the user's language. The base
 * GetListQueryHandler gets its repository from GetReadDAORepository.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using System.Collections.Generic;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.QueryHandlers {
    /// <summary>
    /// Query handler for getting a list of issues.
    /// Handles data retrieval with support for filtering and relation management.
    /// Separates main issue data from related documents and organizational entities.
    /// </summary>
    public class GetIssueListQueryHandler(
          DAOContext context
        , ICallingUserService callingUserService
        , UserConditionalGroupService conditionalService
        , IMapper mapper
        , DataPermissionService dataPermissionService
        ) : GetListQueryHandler<GetIssueListQuery, Domain.Entities.HelpDdesk.Issue, IssueDto>(context, mapper) {
        /// <summary>
        /// Supplies the issue repository to the base list handler for the query work it does
        /// itself; Handle below calls the repository directly.
        /// </summary>
        protected override DataAccess.Core.Repositories.Common.IReadDAORepository<Domain.Entities.HelpDdesk.Issue> GetReadDAORepository() {
            return _context.IssueRepository;
        }

        /// <summary>
        /// Processes the issue list query and returns structured data.
        /// Separates issues from their related entities for frontend consumption.
        /// </summary>
        /// <param name="request">Query containing filters and include options.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>Command result with mapped issues and metadata.</returns>
        public override async Task<ICommandResult> Handle(GetIssueListQuery request, CancellationToken cancellationToken) {

            // Each lookup in With also gets its Name.Entries path, so the translation calls in the
            // mapping step at the end have the entries loaded. A null With adds nothing.
            if (request.With?.Contains("IssueCategory") ?? false) {
                request.AddWith("IssueCategory.Name.Entries");
            }
            if (request.With?.Contains("IssueStatus") ?? false) {
                request.AddWith("IssueStatus.Name.Entries");
            }
            if (request.With?.Contains("IssuePriority") ?? false) {
                request.AddWith("IssuePriority.Name.Entries");
            }
            if (request.With?.Contains("IssueUrgency") ?? false) {
                request.AddWith("IssueUrgency.Name.Entries");
            }
            if (request.With?.Contains("IssueImpact") ?? false) {
                request.AddWith("IssueImpact.Name.Entries");
            }

            // Access levels are fetched for every request, but only the unfiltered GetAllAsync
            // branch below uses them.
            var issueDataAccessLevels = await conditionalService.GetIssueDataAccessLevels();

            // These three names are taken out of With, so they are not passed on as include paths.
            // Remove returns true only if the name was present, which turns each into a flag for a
            // post-processing step below.
            bool withDictionaryValue = request.With?.Remove("AttributeDictionaryReferenceValue") == true;
            bool withLastComment = request.With?.Remove("LastComment") == true;
            bool withHasNewComment = request.With?.Remove("HasNewComment") == true;

            // The issue a list is anchored to must be readable by the caller, or the whole request
            // ends as Forbidden before any list query runs.
            if (request.AssignedToIssueId != null
                && !await dataPermissionService.IsAccessibleAsync(Shared.Common.BusinessObjectType.Issue, request.AssignedToIssueId.Value, Shared.Common.AccessLevel.Read)) {
                return new CommandResult(ResultStatus.Forbidden);
            }

            if (request.ParentOfIssueId != null
                && !await dataPermissionService.IsAccessibleAsync(Shared.Common.BusinessObjectType.Issue, request.ParentOfIssueId.Value, Shared.Common.AccessLevel.Read)) {
                return new CommandResult(ResultStatus.Forbidden);
            }

            // Only the first filter that is set is used, in this order: AssignedToIssueId,
            // ParentOfIssueId, CostCenterId, AssetId, ConfigurationItemId. For example, a request
            // with both CostCenterId and AssetId lists by cost center only. Only the last fallback
            // passes the caller's id, a flag that is true for non-agents, and the access levels.
            var result = request.AssignedToIssueId != null
                ? (await _context.IssueRepository.GetAllAssociatedWithIssueAsync(request.AssignedToIssueId.Value, request.IsueTypeSystemCode, request))
                : request.ParentOfIssueId != null
                    ? (await _context.IssueRepository.GetAllAssociatedParentWithIssueAsync(request.ParentOfIssueId.Value, request.IsueTypeSystemCode, request))
                    : request.CostCenterId != null
                        ? (await _context.IssueRepository.GetAllAssociatedWithCostCenterAsync(request.CostCenterId.Value, request))
                        : request.AssetId != null
                            ? (await _context.IssueRepository.GetAllAssociatedWithAsset(request.AssetId.Value, request))
                            : request.ConfigurationItemId != null
                                ? (await _context.IssueRepository.GetAllAssociatedWithCI(request.ConfigurationItemId.Value, request))
                                : (await _context.IssueRepository.GetAllAsync(request, callingUserService.UserId, !callingUserService.UserIsAgent(), issueDataAccessLevels.ToList()));
            var issues = result.Data;

            foreach (var issue in issues) {
                // Each relation row carries one kind of target. A row feeds a list only if both
                // its foreign key and its loaded entity are non-null. Organization and person rows
                // are further split by the system code of their relation context.
                issue.Documents = issue.IssueRelationIssue.Where(x => x.DocumentId != null && x.Document != null).Select(x => x.Document).ToList();
                issue.CostCenters = issue.IssueRelationIssue.Where(x => x.CostCenterId != null && x.CostCenter != null).Select(x => x.CostCenter).ToList();
                issue.ServiceCompanies = issue.IssueRelationIssue.Where(x => x.OrganizationId != null && x.Organization != null && x.IssueRelationContext.SystemCode == OrganizationRelationContextCode.ServiceCompany).Select(x => x.Organization).ToList();
                issue.Organizations = issue.IssueRelationIssue.Where(x => x.OrganizationId != null && x.Organization != null && x.IssueRelationContext.SystemCode == OrganizationRelationContextCode.Organization).Select(x => x.Organization).ToList();
                issue.AssigneePersons = issue.IssueRelationIssue.Where(x => x.PersonId != null && x.Person != null && x.IssueRelationContext.SystemCode == IssuePersonRelationContextCode.Assignee).Select(x => x.Person).ToList();
                // Related issues come from IssueRelationParentIssue, the relations where this
                // issue is on the parent side, not from IssueRelationIssue.
                issue.Issues = issue.IssueRelationParentIssue.Where(x => x.IssueId != null && x.Issue != null).Select(x => x.Issue).ToList();
                issue.Assets = issue.IssueRelationIssue.Where(x => x.AssetId != null && x.Asset != null).Select(x => x.Asset).ToList();
                issue.MapDictionaryAttribute();
            }

            if (withDictionaryValue) {
                DataQuery dictionaryDefinitionRespozitojaDataQuery = new DataQuery();
                dictionaryDefinitionRespozitojaDataQuery.AddWith("Values");
                // All dictionary definitions are loaded once, with their values, and are shared by
                // every issue below.
                var dictionaryDictionaryDefinitionRespozitojaList = _context.DictionaryDefinitionRepository.GetAllAsync(dictionaryDefinitionRespozitojaDataQuery).Result.Data;

                foreach (var issue in issues) {
                    // A dictionary attribute with a single value id gets that value's text. If the
                    // definition or the value is not found, the text becomes null.
                    foreach ((var attribute, var dictionaryValue) in from attribute in issue.AttributeValues.Where(x => x.Attribute.DataType == AttributeDataType.DictionaryValue && x.DictionaryValueId != null)
                                                                     let dictionaryValue = dictionaryDictionaryDefinitionRespozitojaList.FirstOrDefault(x => x.Id == attribute.Attribute.DictionaryDefinitionId)?.Values.FirstOrDefault(y => y.Id == attribute.DictionaryValueId)
                                                                     select (attribute, dictionaryValue)) {
                        attribute.StringValue = dictionaryValue?.Value;
                    }

                    // This pass runs after the one above, so for select controls its result
                    // replaces that text. The ids are joined to the definition's values in id
                    // order, and unknown ids are dropped. For example, ids [3,7] with values 3
                    // "Red" and 7 "Blue" give "Red,Blue". Null ids give an empty string.
                    foreach ((var attribute, var dictionaryValues) in from attribute in issue.AttributeValues.Where(x => x.Attribute.DataType == AttributeDataType.DictionaryValue && (x.Attribute.ControlType == AttributeControlType.SingleSelect || x.Attribute.ControlType == AttributeControlType.MultiSelect))
                                                                      let dictionaryValues = dictionaryDictionaryDefinitionRespozitojaList.FirstOrDefault(x => x.Id == attribute.Attribute.DictionaryDefinitionId)?.Values
                                                                      select (attribute, dictionaryValues)) {
                        attribute.StringValue = dictionaryValues == null ? string.Empty : string.Join(",", (attribute.DictionaryValueIds ?? []).Join(dictionaryValues, id => id, val => val.Id, (id, val) => val.Value));
                    }

                    // String attributes with select controls get their value list joined with
                    // commas, and an empty string when the list is null.
                    foreach (var attribute in issue.AttributeValues.Where(x => x.Attribute.DataType == AttributeDataType.String && (x.Attribute.ControlType == AttributeControlType.SingleSelect || x.Attribute.ControlType == AttributeControlType.MultiSelect))) {
                        attribute.StringValue = string.Join(",", (attribute.StringValueList ?? new List<string>()));
                    }
                }
            }

            if (withLastComment) {
                var dataQuery = new DataQuery();
                foreach (var issue in issues) {
                    // One repository call is made per issue, one after another, all with the same
                    // empty DataQuery. An issue with no comments gets null.
                    var lastComment = (await _context.IssueCommentRepository.GetLastForIssueAsync(issue.Id, dataQuery)).Data.FirstOrDefault();
                    issue.LastComment = lastComment;
                }
            }

            if (withHasNewComment) {

                foreach (var issue in issues) {
                    // Issues with no last-comment author keep their HasNewComment value as loaded.
                    if (issue.LastCommentUserIdentityId != null) {
                        var preview = (await _context.IssuePreviewRepository.GetLasPreviewForUser(issue.Id, callingUserService.IdentityId)).Data.FirstOrDefault();
                        // The value is false when the caller wrote the last comment. Otherwise it
                        // is true when the caller has no preview record, and true when their last
                        // preview is older than the last comment date. For example, a preview at
                        // 10:00 and a comment at 10:05 give true.
                        issue.HasNewComment = preview != null && issue.LastCommentUserIdentityId != callingUserService.IdentityId
                            ? preview.LastPreview < issue.LastCommentDate
                            : preview == null && issue.LastCommentUserIdentityId != callingUserService.IdentityId;
                    }
                }
            }

            return new CommandResult(
                result: result.Convert(x => {
                    var dto = mapper.Map<IssueDto>(x);
                    if (dto.IssueCategory != null) {
                        dto.IssueCategory.NameTranslated = x.IssueCategory?.Name?.GetText(_context.UserLanguage);
                        dto.IssueCategory.DescriptionTranslated = x.IssueCategory?.Description?.GetText(_context.UserLanguage);
                        dto.IssueCategory.FullPathNameTranslated = x.IssueCategory?.FullPathName?.GetText(_context.UserLanguage);
                    }
                    if (dto.CommunicationChannel != null) {
                        dto.CommunicationChannel.NameTranslated = x.CommunicationChannel?.Name?.GetText(_context.UserLanguage);
                    }

                    if (dto.IssueStatus != null) {
                        dto.IssueStatus.NameTranslated = x.IssueStatus?.Name?.GetText(_context.UserLanguage);
                    }
                    if (dto.IssuePriority != null) {
                        dto.IssuePriority.NameTranslated = x.IssuePriority?.Name?.GetText(_context.UserLanguage);
                    }
                    if (dto.IssueUrgency != null) {
                        dto.IssueUrgency.NameTranslated = x.IssueUrgency?.Name?.GetText(_context.UserLanguage);
                    }
                    if (dto.IssueImpact != null) {
                        dto.IssueImpact.NameTranslated = x.IssueImpact?.Name?.GetText(_context.UserLanguage);
                    }

                    return dto;
                })
            );

        }
    }
}
