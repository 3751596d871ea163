/*
 * Stores and reads help-desk issue approvals through Entity Framework Core, using the shared
 * _dbContext for every database call. Creation folds a list of requests into one approval row plus
 * its CI and asset relation rows, and it can leave saving to the caller. Read methods first
 * validate their query object. On failure they return a response that holds only the error;
 * otherwise they project approval rows, with their issue, group and relation data, into DTOs with
 * paging figures. The widget list takes a Kendo-derived base query, runs it through a free-text
 * search filter, counts it, and then sorts and pages it. Updates and removal run as direct bulk
 * UPDATE statements, and a separate check compares an approval's CI set with workflow groups.
 */
using AutoMapper;
using Kendo.Mvc.UI;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.HelpDesk.Workflow;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Commands;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;
using System.Linq.Expressions;
using System.Text;
using KendoSortDescriptor = Kendo.Mvc.SortDescriptor;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueApprovalDAORepository : CRUDDAORepository<IssueApproval, IssueApprovalEF>
    {
        #region Create

        /// <summary>
        /// Folds the whole request list into a single IssueApprovalEF: action type, approval type
        /// and required group come from requests[0] only, while each request adds up to two
        /// IssueApprovalRelationEF rows, one for its CI and one for its asset. It returns the
        /// PublicId given to that approval. With saveChangesAsync false the rows are only added to
        /// the context, so the caller must call SaveChanges for them to persist.
        /// </summary>
        public async Task<string> AddRangeAsync(List<CreateWorkflowApprovalCommand> requests, Guid tenantId, Guid recordId, bool saveChangesAsync, bool generateNumber, bool isReRaisedApproval = false, string? approvalReason = null, Guid? approvalReasonTypeId = null)
        {
            // A null list is a caller error and throws. An empty list is allowed and returns
            // string.Empty on the next check, before any database query runs.
            if (requests == null)
                throw new ArgumentNullException(nameof(requests));

            // Validate an empty list
            if (!requests.Any())
                return string.Empty;

            // Resolve the issue's PublicId from InternalId once, avoiding per-row lookups
            var issuePublicId = await _dbContext.Set<IssueEF>()
                .Where(q => q.TenantId == tenantId && q.Id == recordId && q.EntityStatus != EntityStatus.Deleted)
                .Select(q => q.PublicId)
                .FirstOrDefaultAsync();
            // A missing issue, one in another tenant or one marked Deleted all make the query
            // above return null, so creation stops here with InvalidOperationException before
            // anything is added to the context.
            if (string.IsNullOrEmpty(issuePublicId))
                throw new InvalidOperationException($"Issue {recordId} has no PublicId.");

            // Base PublicId format: "iapp_{issuePublicId}_{actionType}_{requiredGroupCode}" (assuming no collisions)
            var basePublicId = $"iapp_{issuePublicId}_{requests[0].ActionType}_{requests[0].IssueApprovalRequiredGroupCode}";

            // The base id joins the issue PublicId with the first request's ActionType and
            // IssueApprovalRequiredGroupCode. For example, issue "ISS-7", action Add and group
            // code "G1" give "iapp_ISS-7_Add_G1". SetPublicIdAsync receives that base with the
            // tenant, and its result is what gets stored on the entity and returned.
            var uniquePublicId = await _dbContext.SetPublicIdAsync<IssueApprovalEF>(tenantId, basePublicId, CancellationToken.None);

            // Parse the first request to set the ApprovalType
            var firstRequest = requests[0];

            // Create the new IssueApprovalEF object with a generated PublicId
            var entity = new IssueApprovalEF
            {
                TenantId = tenantId,
                PublicId = uniquePublicId,
                IssueId = recordId,
                CreatedDate = DateTime.UtcNow,
                ActionType = firstRequest.ActionType,
                ApprovalType = firstRequest.ApprovalType,
                IssueApprovalRequiredGroupId = firstRequest.IssueApprovalRequiredGroupId,
                IsReRaisedApproval = isReRaisedApproval,
                ApprovalReason = approvalReason,
                ApprovalReasonTypeId = approvalReasonTypeId
            };

            // Line numbers are read only when generateNumber is set. The existing numbers come
            // from this issue's non-deleted approvals in the tenant, de-duplicated, and
            // GenerateUniqueLineNumber derives the new number from that list.
            if (generateNumber)
            {
                // Fetch distinct entity line numbers for the issue
                var existingLineNumbers = await _dbContext.Set<IssueApprovalEF>()
                    .Where(q => q.TenantId == tenantId && q.EntityStatus != EntityStatus.Deleted && q.IssueId == recordId)
                    .Select(q => q.EntityLineNumber)
                    .Distinct()
                    .ToListAsync();

                // Generate a unique line number
                entity.EntityLineNumber = GenerateUniqueLineNumber(existingLineNumbers);
            }

            // Add the entity to the new DbSet
            await _dbContext.Set<IssueApprovalEF>().AddAsync(entity);

            // Iterate through each request and create entity relations for CI and Asset
            foreach (var request in requests)
            {
                // Create and add CI relation if ConfigurationItemId is provided
                if (request.ConfigurationItemId.HasValue)
                {
                    // Each relation row points at the approval through entity.Id and stores the
                    // request's ConfigurationItemId as IssueRelationId with RelationType CI. A
                    // request with both ids set yields two rows; one with neither id yields none.
                    await _dbContext.Set<IssueApprovalRelationEF>().AddAsync(new IssueApprovalRelationEF
                    {
                        TenantId = tenantId,
                        IssueApprovalId = entity.Id,
                        RelationType = AcRelationType.CI,
                        CreatedDate = DateTime.UtcNow,
                        IssueRelationId = request.ConfigurationItemId.GetValueOrDefault()
                    });
                }

                // Create and add Asset relation if AssetId is provided
                if (request.AssetId.HasValue)
                {
                    // Same shape as the CI row, but tagged AcRelationType.Asset and carrying
                    // AssetId. The readers further down tell the two kinds apart by this tag or by
                    // which id is set on the linked IssueRelation.
                    await _dbContext.Set<IssueApprovalRelationEF>().AddAsync(new IssueApprovalRelationEF
                    {
                        TenantId = tenantId,
                        IssueApprovalId = entity.Id,
                        RelationType = AcRelationType.Asset,
                        CreatedDate = DateTime.UtcNow,
                        IssueRelationId = request.AssetId.GetValueOrDefault()
                    });
                }
            }

            // Save changes asynchronously if required
            if (saveChangesAsync)
                await _dbContext.SaveChangesAsync();

            // The id is returned even when nothing has been saved yet. With saveChangesAsync false
            // it names a row that exists only in the change tracker until the caller saves.
            return uniquePublicId;
        }

        #endregion Create

        #region Get Approval Items.

        /// <summary>
        /// Lists each non-deleted approval of one issue with its required group. For each, it adds
        /// the names of the organisation source groups, reachable from the issue's configuration
        /// items, whose Id equals that required group. Two queries run, one for those source groups
        /// and one for the approvals, and their results are joined in memory.
        /// </summary>
        public async Task<GetIssueApprovalItemListResponse> GetIssueApprovalItemListAsync(GetIssueApprovalItemListQuery dataQuery, string? filterText = null, Guid? addItemCustomerId = null)
        {
            // Validation comes first. Any error skips both queries and returns a response that
            // carries only the aggregated Error, with Paging and Data left unset.
            var errors = dataQuery.ValidateQuery();

            if (!errors.Any())
            {
                // Walks the issue's CIs to their organisation relationships and takes each
                // SourceGroup's Id and DisplayValue. The same group can appear once for every CI
                // and relationship that reaches it, because no Distinct is applied.
                var lookupContext = await _dbContext.Set<IssueConfigurationItemEF>()
                    .Where(q => q.TenantId == dataQuery.TenantId &&
                                q.EntityStatus != EntityStatus.Deleted &&
                                q.IssueId == dataQuery.IssueId)
                    .SelectMany(q => q.ConfigurationItem.OrganisationRelationShipsSource.Select(p => p.SourceGroup))
                    .Select(q => new { q.Id, q.DisplayValue })
                    .ToListAsync();

                // Loads all matching approvals at once with no Skip or Take. Data below therefore
                // holds every row, and PageNo and PageSize are only echoed back in Paging.
                var approvalItems = await _dbContext.Set<IssueApprovalEF>()
                    .Where(q => q.TenantId == dataQuery.TenantId &&
                                q.EntityStatus != EntityStatus.Deleted &&
                                q.IssueId == dataQuery.IssueId)
                    .Select(q => new
                    {
                        q.Id,
                        q.PublicId,
                        q.IssueApprovalRequiredGroupId,
                        q.IssueApprovalRequiredGroup.DisplayValue,
                        RelationType = q.IssueApprovalRelation.Select(r => r.RelationType)
                    })
                    .ToListAsync();

                // Count all without pagination (for infinite scroll)
                var totalCount = approvalItems.Count;

                // TotalPages rounds the item count over the page size up: 45 items with PageSize
                // 20 give ceiling(2.25) = 3. The double cast keeps the division from truncating;
                // with integers it would give 2.
                var response = new GetIssueApprovalItemListResponse
                {
                    Paging = new PagingDTO
                    {
                        PageNo = dataQuery.PageNo,
                        PageSize = dataQuery.PageSize,
                        TotalCount = totalCount,
                        TotalPages = (int)Math.Ceiling(totalCount / (double)dataQuery.PageSize)
                    },
                    Data = approvalItems.Select(q =>
                    {
                        // Matches lookup rows to this approval's required group by Id. Data is a
                        // deferred Select over in-memory lists, so this filtering runs each time
                        // the response's Data is enumerated, not when the response is built.
                        var lookup = lookupContext.Where(p => p.Id == q.IssueApprovalRequiredGroupId);

                        // The DisplayValues of the matched groups are joined with the literal
                        // separator " And". No match yields an empty string, and a single match
                        // yields just that name.
                        return new IssueApprovalItemDetailDTO
                        {
                            IssueApprovalItemId = q.Id,
                            PublicId = q.PublicId,
                            IssueApprovalRequiredGroupId = q.IssueApprovalRequiredGroupId,
                            IssueApprovalRequiredGroupDisplayValue = q.DisplayValue,
                            RequiredGroupSelfsAffiliatedSourceOrganisationIds = string.Join(" And", lookup.Select(p => p.DisplayValue).ToArray())
                        };
                    })
                };
                return response;
            }

            return new GetIssueApprovalItemListResponse
            {
                Error = Error.AggregateErrors(errors)
            };
        }

        #endregion Get Approval Items.

        #region Get Approvals Form Items.

        /// <summary>
        /// Returns one entry for each non-deleted approval of the issue, with its result, required
        /// group name and reason. Like the item list, it loads every row and reports paging figures
        /// without applying them.
        /// </summary>
        public async Task<GetIssueApprovalFormViewListResponse> GetIssueApprovalFormViewListAsync(GetIssueApprovalFormViewListQuery dataQuery, string? filterText = null)
        {
            // An invalid query gets an error-only response and makes no database call.
            var errors = dataQuery.ValidateQuery();

            if (!errors.Any())
            {
                var approvalFormItems = await _dbContext.Set<IssueApprovalEF>()
                    .Where(q => q.TenantId == dataQuery.TenantId &&
                                q.EntityStatus != EntityStatus.Deleted &&
                                q.IssueId == dataQuery.IssueId)
                    .Select(q => new { q.ApprovalResult, q.IssueApprovalRequiredGroupId, q.IssueApprovalRequiredGroup.DisplayValue, q.ApprovalReason })
                    .ToListAsync();

                // The count is taken from the loaded list, so TotalCount always equals the number
                // of entries in Data.
                var totalCount = approvalFormItems.Count;

                var response = new GetIssueApprovalFormViewListResponse
                {
                    Paging = new PagingDTO
                    {
                        PageNo = dataQuery.PageNo,
                        PageSize = dataQuery.PageSize,
                        TotalCount = totalCount,
                        TotalPages = (int)Math.Ceiling(totalCount / (double)dataQuery.PageSize)
                    },
                    Data = approvalFormItems.Select(q => new IssueApprovalFormViewDTO
                    {
                        ApprovalResult = q.ApprovalResult,
                        IssueApprovalRequiredGroupId = q.IssueApprovalRequiredGroupId,
                        IssueApprovalRequiredGroupDisplayValue = q.DisplayValue,
                        ApprovalReason = q.ApprovalReason
                    })
                };
                return response;
            }

            return new GetIssueApprovalFormViewListResponse
            {
                Error = Error.AggregateErrors(errors)
            };
        }

        #endregion Get Approvals Form Items.

        #region Get List.

        /// <summary>
        /// Builds the paged approval widget list. A base query from KendoQueryHelper is narrowed by
        /// the free-text filter, counted, then sorted and paged. Only then is it projected into
        /// flat items that carry issue, group, approver and relation details.
        /// </summary>
        public async Task<GetIssueApprovalWidgetListResponse> GetIssueApprovalWidgetListAsync(GetIssueApprovalWidgetListQuery dataQuery, string? filterText = null)
        {
            var response = new GetIssueApprovalWidgetListResponse();

            var errors = dataQuery.ValidateQuery();

            if (!errors.Any())
            {
                // KendoQueryHelper builds the starting IQueryable from the approval set and
                // dataQuery. Later steps only add Where, OrderBy and paging to it, so whatever it
                // applies is kept.
                var q = await KendoQueryHelper.GetQueryableAsync(_dbContext.Set<IssueApprovalEF>(), dataQuery);

                // A null filterText leaves the query unchanged. Otherwise
                // SearchByIssueApprovalExpression adds one Where clause built from the text.
                q = SearchByIssueApprovalExpression(q, filterText);

                // Count all without pagination (for infinite scroll)
                var totalCount = await q.CountAsync();

                // Sort and paginate
                q = QueryHelper.GetSorted(q, dataQuery.PageSort.GetDefaultIfEmpty()) // default is Created date, which prevents the
                    .Paginate(dataQuery.PageSize, dataQuery.PageNo);                 // destruction of the paginated data with the new sorting

                // Writing the defaulted sort back into dataQuery makes the Sort in the response
                // match the ordering GetSorted actually applied, instead of an empty one.
                dataQuery.PageSort = dataQuery.PageSort.GetDefaultIfEmpty();

                // Nothing runs yet; the projection is composed on top of the sorted and paged
                // query, so only rows of the requested page become items. Asset and CI lists are
                // picked by which id is set on the linked IssueRelation, not by the relation's
                // RelationType tag.
                var result = q
                        .Select(q => new WorkflowApprovalWidgetListResponseItem
                        {
                            IssueApprovalId = q.Id,
                            PublicId = q.PublicId,
                            IssueId = q.IssueId,
                            CreatedDate = q.CreatedDate,
                            ApprovalBy = q.ApprovalBy,
                            ApprovedOrRejectedDate = q.ApprovedOrRejectedDate,
                            ActionType = q.ActionType,
                            ApprovalType = q.ApprovalType,
                            PreApprovedRejectedReason = q.PreApprovedRejectedReason,
                            SnoozeReason = q.SnoozeReason,
                            SnoozeUntil = q.SnoozeUntil,
                            ApprovalReason = q.ApprovalReason,
                            ApprovalReasonTypeId = q.ApprovalReasonTypeId,
                            IsReRaisedApproval = q.IsReRaisedApproval,
                            // Flattened Asset Information
                            ApprovalAssetPublicIds = q.IssueApprovalRelation
                                .Where(r => r.IssueRelation.AssetId != null)
                                .Select(r => r.IssueRelation.Asset.PublicId)
                                .ToList(),
                            ApprovalAssetIds = q.IssueApprovalRelation
                                .Where(r => r.IssueRelation.AssetId != null)
                                .Select(r => r.IssueRelation.Asset.Id)
                                .ToList(),
                            ApprovalAssetName = q.IssueApprovalRelation
                                .Where(r => r.IssueRelation.AssetId != null)
                                .Select(r => r.IssueRelation.Asset.DisplayValue)
                                .ToList(),
                            ApprovalAssetNameFormatted = string.Join(", ", q.IssueApprovalRelation
                                .Where(r => r.IssueRelation.AssetId != null)
                                .Select(r => r.IssueRelation.Asset.DisplayValue)),
                            ApprovalAssetsFormatted = string.Join(", ", q.IssueApprovalRelation
                                .Where(r => r.IssueRelation.AssetId != null)),
                            // Flattened Configuration Item Information
                            ApprovalConfigurationItemPublicIds = q.IssueApprovalRelation
                                .Where(r => r.IssueRelation.ConfigurationItemId != null)
                                .Select(r => r.IssueRelation.ConfigurationItem.PublicId)
                                .ToList(),
                            ApprovalConfigurationItemIds = q.IssueApprovalRelation
                                .Where(r => r.IssueRelation.ConfigurationItemId != null)
                                .Select(r => r.IssueRelation.ConfigurationItem.Id)
                                .ToList(),
                            ApprovalConfigurationItemNames = q.IssueApprovalRelation
                                .Where(r => r.IssueRelation.ConfigurationItemId != null)
                                .Select(r => r.IssueRelation.ConfigurationItem.DisplayValue)
                                .ToList(),
                            ApprovalConfigurationItemNamesFormatted = string.Join(", ", q.IssueApprovalRelation
                                .Where(r => r.IssueRelation.ConfigurationItemId != null)
                                .Select(r => r.IssueRelation.ConfigurationItem.DisplayValue)),
                            ApprovalConfigurationItemsPublicIdFormatted = string.Join(", ", q.IssueApprovalRelation
                                .Where(r => r.IssueRelation.ConfigurationItemId != null)),
                            ApprovalConfigurationItemsFormatted = string.Join(", ", q.IssueApprovalRelation
                                .Where(r => r.IssueRelation.ConfigurationItemId != null)),
                            // Flattened Issue Information
                            IssueNumber = q.Issue.Number,
                            IssueSubject = q.Issue.Subject,
                            IssueContent = q.Issue.IssueContent != null && q.Issue.IssueContent.Length > 0
                                ? Encoding.UTF8.GetString(q.Issue.IssueContent)
                                : null,
                            IssueCreatedDate = q.Issue.CreatedDate,
                            IssueClosedDate = q.Issue.ClosedDate,
                            IssueStatusCode = q.Issue.IssueStatus.Code,
                            IssueReporterFullName = q.Issue.Reporter.FirstName + " " + q.Issue.Reporter.LastName,
                            IssueAuthorFullName = q.Issue.Author.FirstName + " " + q.Issue.Author.LastName,
                            // Flattened Required Group Information
                            IssueApprovalRequiredGroupDisplayValue = q.IssueApprovalRequiredGroup.DisplayValue,
                            IssueApprovalRequiredGroupId = q.IssueApprovalRequiredGroup.Id,
                            // Comment
                            IssueCommentId = q.IssueCommentId,
                            // Flattened User Approved or Rejected fields
                            UserApprovedOrRejectedFullName = q.ApprovedBy != null
                                ? (q.ApprovedBy.FirstName + " " + q.ApprovedBy.LastName).Trim()
                                : null,
                            UserApprovedOrRejectedPublicId = q.ApprovedBy != null
                                ? q.ApprovedBy.PublicId
                                : null,
                            RelationType = q.IssueApprovalRelation.FirstOrDefault(rel => rel.RelationType == AcRelationType.CI) != null ? AcRelationType.CI : AcRelationType.Asset,
                            ApprovalResultFormatted = q.ApprovalResult,
                            ApprovalResult = q.ApprovalResult
                        });

                // ToList runs the query synchronously, unlike CountAsync above. In each item,
                // RelationType is CI when any relation is tagged CI and Asset otherwise, including
                // approvals with no relations. IssueContent bytes are decoded as UTF-8, and null
                // or empty content gives null. The approver name is trimmed so a missing first or
                // last name leaves no stray space; reporter and author names are not trimmed.
                var responseData = result.ToList();

                // A new response replaces the empty instance created at the start; that instance
                // is used only on the validation-error path below.
                response = new GetIssueApprovalWidgetListResponse
                {
                    Paging = new PagingDTO
                    {
                        PageNo = dataQuery.PageNo,
                        PageSize = dataQuery.PageSize,
                        TotalCount = totalCount,
                        TotalPages = (int)Math.Ceiling(totalCount / (double)dataQuery.PageSize)
                    },
                    Data = responseData,
                    Sort = dataQuery.PageSort
                };

                return response;
            }

            // On validation failure, the response created at the start gets only the aggregated
            // Error; Paging, Data and Sort stay at their defaults.
            response.Error = Error.AggregateErrors(errors);

            return response;
        }

        /// <summary>
        /// Returns the required group ids of the issue's approvals that were approved and have a
        /// non-deleted CI relation to the requested configuration item. ApprovalResult must be
        /// true, so rows with false or null results are left out. One id is produced for each
        /// matching approval, so two approvals for the same group give that id twice.
        /// </summary>
        public async Task<GetIssueApprovalResultGroupResponse> GetIssueApprovalResultGroupByConfigurationItemIdAsync(GetIssueApprovalResultGroupQuery dataQuery)
        {
            var errors = dataQuery.ValidateQuery();

            if (!errors.Any())
            {
                var source = (from ciApprove in _dbContext.Set<IssueApprovalEF>()
                              where ciApprove.TenantId == dataQuery.TenantId
                                 && ciApprove.EntityStatus != EntityStatus.Deleted
                                 && ciApprove.IssueId == dataQuery.IssueId
                                 && ciApprove.ApprovalResult.HasValue && ciApprove.ApprovalResult.Value == true // All approved
                                 && ciApprove.IssueApprovalRelation.Any(rel => rel.IssueRelation.ConfigurationItemId == dataQuery.ConfigurationItemId && rel.RelationType == AcRelationType.CI && rel.EntityStatus != EntityStatus.Deleted) // only CI Relations
                              select new
                              {
                                  // Id here is the required group id, which is what the response
                                  // exposes. CiIds collects every CI id on the approval's
                                  // relations, not only the requested one.
                                  Id = ciApprove.IssueApprovalRequiredGroupId,
                                  CiIds = ciApprove.IssueApprovalRelation.Where(q => q.IssueRelation.ConfigurationItemId.HasValue).Select(value => value.IssueRelation.ConfigurationItemId.Value).AsEnumerable()
                              });

                var result = await source.ToListAsync();

                // The group ids are a deferred Select over the loaded list, so the response
                // enumerates them lazily from data already in memory.
                return new GetIssueApprovalResultGroupResponse()
                {
                    IssueApprovalRequiredGroupIds = result.Select(q => q.Id)
                };
            }

            return new GetIssueApprovalResultGroupResponse()
            {
                Error = Error.AggregateErrors(errors)
            };
        }

        #endregion Get List.

        #region Update.

        /// <summary>
        /// ExecuteUpdateAsync sends one UPDATE straight to the database, bypassing the change
        /// tracker and SaveChanges. The result and the UTC decision time are written at once, and
        /// any IssueApprovalEF already tracked by this context keeps its old values. An unknown id
        /// matches no row and throws nothing.
        /// </summary>
        public async Task UpdateApprovalResultAsync(Guid approvalId, bool approvalResult)
            => await _dbContext.Set<IssueApprovalEF>()
                .Where(q => q.Id == approvalId)
                .ExecuteUpdateAsync(x => x
                    .SetProperty(x => x.ApprovalResult, approvalResult)
                    .SetProperty(x => x.ApprovedOrRejectedDate, DateTime.UtcNow));

        /// <summary>
        /// Links the approval to an issue comment with the same immediate UPDATE that bypasses the
        /// tracker. The affected-row count from ExecuteUpdateAsync is not returned to the caller.
        /// </summary>
        public async Task UpdateIssueCommentIdAsync(Guid approvalId, Guid commentId)
            => await _dbContext.Set<IssueApprovalEF>()
                .Where(q => q.Id == approvalId)
                .ExecuteUpdateAsync(x => x
                    .SetProperty(x => x.IssueCommentId, commentId));

        #endregion Update.

        #region Delete

        /// <summary>
        /// Marks each approval of the issue as removed by stamping RemovedDate in one UPDATE, and
        /// the rows stay in the table. EntityStatus is left as it is, so the reads in this file
        /// that filter on EntityStatus still return these rows.
        /// </summary>
        public async Task RemoveAllApprovalByIssueIdAsync(Guid issueId)
        {
            // The IssueApproval lock for this issue is awaited before the update, so the stamp is
            // written only after LockByLockCode completes. Keep this order if more steps are
            // added.
            await LockByLockCode(EntityLockCode.IssueApproval, issueId);

            await _dbContext.Set<IssueApprovalEF>()
                .Where(q => q.IssueId == issueId)
                .ExecuteUpdateAsync(setters => setters.SetProperty(x => x.RemovedDate, DateTime.UtcNow));
        }

        #endregion Delete

        #region Manual Auto Approve

        /// <summary>
        /// Decides whether the given approval is covered by the workflow's groups. It is covered
        /// unless a loaded approval has a CI set that no single group fully contains. The check
        /// uses CI ids only: groups are compared by their CI content, not by group id, and asset
        /// relations on the approval play no part.
        /// </summary>
        public async Task<bool> IsAutomaticallyApprovedWhenIssueIsClosed(Guid issueId, Guid workflowApprovalId, IEnumerable<IssueApprovalWorkflowApprovalGroupDTO> groups, CancellationToken cancellationToken = default)
        {
            // For each group, CI ids from asset assignees and from user assignees' relations are
            // merged into one set with nulls removed, so ids present in both lists collapse. For
            // example, assets giving {c1} and users giving {c1, c2} yield {c1, c2}.
            var reqSet = groups
                .Select(q => new
                {
                    AllCiIds = q.AssetAssignees
                    .Where(x => x.ConfigurationItemId != null)
                    .Select(x => x.ConfigurationItemId)
                    .Concat(q.UserAssignees.Where(q => q.Relation.ConfigurationItemId != null).Select(q => q.Relation.ConfigurationItemId))
                    .ToHashSet(),
                    q.RequiredGroupPublicId
                })
                .ToList();

            // Filters by this approval's Id and issue in the current tenant, excluding deleted
            // rows, and collects its CI-tagged relations whose IssueRelation has a
            // ConfigurationItemId. If no approval matches, assignedSet is empty, the loop below
            // does not run, and the method returns true.
            var assignedSet = await (from approval in _dbContext.Set<IssueApprovalEF>()
                                     where approval.TenantId == _dbContext.CurrentTenantId
                                     && approval.EntityStatus != EntityStatus.Deleted
                                     && approval.IssueId == issueId
                                     && approval.Id == workflowApprovalId
                                     select new
                                     {
                                         reqGroupPublicId = approval.IssueApprovalRequiredGroupId,
                                         Ids = approval.IssueApprovalRelation
                                            .Where(r => r.RelationType == AcRelationType.CI) // Must have CIs
                                            .Where(r => r.IssueRelation.ConfigurationItemId.HasValue) // Must have CI Id not null
                                            .Select(r => r.IssueRelation.ConfigurationItemId),
                                     }).ToListAsync(cancellationToken);

            // For each restirction, check if in the set of enabled restrictions
            // Each restriction can consist of zero or more CIs
            foreach (var entry in assignedSet)
            {
                // Turns the nullable ids into a plain Guid set. The HasValue filter repeats the
                // one in the query, so a null never reaches the containment check.
                var entrySet = entry.Ids
                    .Where(q => q.HasValue)
                    .Select(q => q.Value)
                    .ToHashSet();

                // A group matches when the approval has at least one CI and all of them are in
                // that group's set. Approval CIs {c1, c2} checked against groups {c1} and {c1, c2,
                // c3} match on the second group. An approval with no CI relations matches no
                // group, so the method returns false for it.
                var matched = reqSet.Any(r =>
                {
                    var source = r.AllCiIds;

                    return entrySet.Count != 0 && entrySet.All(ciId => source.Contains(ciId));
                });

                // If not in restriction, return false (not approved)
                if (!matched)
                {
                    // One unmatched approval is enough to answer false. Since the query is
                    // filtered by a single approval id, that approval's CI set decides the result.
                    return false;
                }
            }

            // Else true!
            return true;
        }

        #endregion Manual Auto Approve

        #region Utility

        /// <summary>
        /// Extends the lambda query to select for the term inside all Display values
        /// </summary>
        private IQueryable<IssueApprovalEF> SearchByIssueApprovalExpression(IQueryable<IssueApprovalEF> query, string? filter)
        {
            // Starts with no predicate, so a null filter returns the query untouched at the end.
            Expression<Func<IssueApprovalEF, bool>>? predicate = null;

            if (filter != null)
            {
                // Splitting on single spaces turns "abc  def" into "abc", "", "def", and each term
                // is trimmed and lower-cased; blank terms are dropped later, before the AND step.
                // Split always returns at least one element for a non-null string, so the
                // allFilterTerms.Any() check below is always true.
                var allFilterTerms = filter
                    .Split(' ')
                    .Select(x => x.Trim().ToLower())
                    .ToList();

                // Base predicate: the whole filter text, lower-cased, must occur in at least one
                // of these: the approval's PublicId, the approver PublicId, Id, approval type,
                // action type, result, required group name, issue PublicId, or the name of a
                // linked CI. In the per-term path this stays as the first condition, so the issue
                // PublicId is matched only against the full text, never against single terms.
                predicate = x => x.PublicId.ToLower().Contains(filter.ToLower())
                || x.ApprovalBy.PublicId.ToLower().Contains(filter.ToLower())
                || x.Id.ToString().ToLower().Contains(filter.ToLower())
                || x.ApprovalType.ToString().ToLower().Contains(filter.ToLower())
                || x.ActionType.ToString().ToLower().Contains(filter.ToLower())
                || x.ApprovalResult.ToString().ToLower().Contains(filter.ToLower())
                || x.IssueApprovalRequiredGroup.DisplayValue.ToLower().Contains(filter.ToLower())
                || x.Issue.PublicId.ToLower().Contains(filter.ToLower())
                || (x.IssueApprovalRelation != null && x.IssueApprovalRelation.Any(item => item.RelationType == AcRelationType.CI && item.IssueRelation.ConfigurationItemId != null &&
                    item.IssueRelation.ConfigurationItem.DisplayValue.ToLower().Contains(filter.ToLower())));

                if (allFilterTerms.Any())
                {
                    // Each prefixed term found below replaces this expression. When one is found,
                    // andify is cleared and that single comparison becomes the whole filter.
                    Expression<Func<IssueApprovalEF, bool>> expression = x => x.Issue.PublicId.ToLower().Contains(filter.ToLower());
                    var andify = true;

                    // Prefixes are checked in the order by:, tp:, actiontype:, result:, and each
                    // one found overwrites expression, so the last one present wins. With "by:p1
                    // result:true" only the result is filtered. Only the first term with a given
                    // prefix is used, and plain words next to a prefix are ignored.
                    if (allFilterTerms.Any(x => x.Trim().ToLower().StartsWith("by:")))
                    {
                        var value = allFilterTerms.Where(x => x.Trim().ToLower().StartsWith("by:")).FirstOrDefault();
                        if (value is not null)
                        {
                            // The value is the text between the first colon and the next colon or
                            // the end of the term. So "by:p1" requires the approver PublicId,
                            // lower-cased, to equal "p1" exactly, not merely contain it.
                            expression = x => x.ApprovalBy.PublicId.ToLower() == value.Split(':')[1].Trim().ToLower();
                            andify = false;
                        };
                    }

                    if (allFilterTerms.Any(x => x.Trim().ToLower().StartsWith("tp:")))
                    {
                        var value = allFilterTerms.Where(x => x.Trim().ToLower().StartsWith("tp:")).FirstOrDefault();
                        if (value is not null)
                        {
                            expression = x => x.ApprovalType.ToString() == value.Split(':')[1].Trim().ToLower();
                            andify = false;
                        };
                    }

                    // The term list is lower-case, so the prefix is matched in lower case
                    // here.
                    if (allFilterTerms.Any(x => x.Trim().ToLower().StartsWith("actiontype:")))
                    {
                        var value = allFilterTerms.Where(x => x.Trim().ToLower().StartsWith("actiontype:")).FirstOrDefault();
                        if (value is not null)
                        {
                            // The action type is compared through its string form for equality
                            // with the term's value after the colon.
                            expression = x => x.ActionType.ToString() == value.Split(':')[1].Trim().ToLower();
                            andify = false;
                        };
                    }

                    if (allFilterTerms.Any(x => x.Trim().ToLower().StartsWith("result:")))
                    {
                        var value = allFilterTerms.Where(x => x.Trim().ToLower().StartsWith("result:")).FirstOrDefault();
                        if (value is not null)
                        {
                            // The nullable ApprovalResult is compared through its string form with
                            // the value, so the match is on text, not on a parsed bool.
                            expression = x => x.ApprovalResult.ToString() == value.Split(':')[1].Trim().ToLower();
                            andify = false;
                        };
                    }

                    // Without any prefix, each non-blank term is ANDed onto the base predicate
                    // with LinqKit's And. For "abc def", the whole text "abc def" must appear
                    // somewhere, and "abc" and "def" must each appear in any of the listed fields.
                    if (andify)
                    {
                        predicate = allFilterTerms
                        .Where(x => !string.IsNullOrWhiteSpace(x))
                        .Select(x => x.ToLower())
                        .Aggregate(predicate, (current, next) =>
                            current.And(a =>
                                       a.PublicId.ToLower().Contains(next)
                                       || a.ApprovalBy.PublicId.ToLower().Contains(next)
                                       || a.Id.ToString().ToLower().Contains(next)
                                       || a.ApprovalType.ToString().ToLower().Contains(next)
                                       || a.ActionType.ToString().ToLower().Contains(next)
                                       || a.ApprovalResult.ToString().ToLower().Contains(next)
                                       || a.IssueApprovalRequiredGroup.DisplayValue.ToLower().Contains(next)
                                       || (a.IssueApprovalRelation != null && a.IssueApprovalRelation.Any(item => item.RelationType == AcRelationType.CI && item.IssueRelation.ConfigurationItemId != null &&
                                            item.IssueRelation.ConfigurationItem.DisplayValue.ToLower().Contains(next)))));
                    }
                    else
                        predicate = expression;
                }
            }

            // The null-forgiving operator only silences the compiler; the ternary has already
            // checked that predicate is set.
            return predicate != null ? query.Where(predicate!) : query;
        }

        /// <summary>
        /// Maps a Kendo sort member name from the widget response item to an expression over
        /// IssueApprovalEF, for members that are not plain entity properties: values from
        /// navigation properties, joined full names and relation counts.
        /// </summary>
        private Expression<Func<IssueApprovalEF, object>>? GetPropertySelector(KendoSortDescriptor sortDescriptor)
        {
            // Handle navigation properties using string name
            if (sortDescriptor.Member == nameof(WorkflowApprovalWidgetListResponseItem.ApprovalByFullName))
            {
                var parameter = Expression.Parameter(typeof(IssueApprovalEF), "y");
                // Expression trees have no + operator for strings, so the full name is built with
                // Expression.Add and string.Concat(string, string). This gives
                // ApprovalBy.FirstName + " " + ApprovalBy.LastName as the key.
                return Expression.Lambda<Func<IssueApprovalEF, object>>(
                    Expression.Add(
                        Expression.Add(
                            Expression.Property(Expression.Property(parameter, nameof(IssueApprovalEF.ApprovalBy)), nameof(PersonEF.FirstName)),
                            Expression.Constant(" ", typeof(string)),
                            typeof(string).GetMethod("Concat", new[] { typeof(string), typeof(string) })),
                        Expression.Property(Expression.Property(parameter, nameof(IssueApprovalEF.ApprovalBy)), nameof(PersonEF.LastName)),
                        typeof(string).GetMethod("Concat", new[] { typeof(string), typeof(string) })),
                    parameter);
            }
            else if (sortDescriptor.Member == nameof(WorkflowApprovalWidgetListResponseItem.IssueNumber))
            {
                // The cast lambda boxes any value-type key to object, so it fits the
                // Func<IssueApprovalEF, object> return type.
                return (Expression<Func<IssueApprovalEF, object>>)(y => y.Issue.Number);
            }
            else if (sortDescriptor.Member == nameof(WorkflowApprovalWidgetListResponseItem.IssueSubject))
            {
                return (Expression<Func<IssueApprovalEF, object>>)(y => y.Issue.Subject);
            }
            else if (sortDescriptor.Member == nameof(WorkflowApprovalWidgetListResponseItem.IssueCreatedDate))
            {
                return (Expression<Func<IssueApprovalEF, object>>)(y => y.Issue.CreatedDate);
            }
            else if (sortDescriptor.Member == nameof(WorkflowApprovalWidgetListResponseItem.IssueClosedDate))
            {
                return (Expression<Func<IssueApprovalEF, object>>)(y => y.Issue.ClosedDate);
            }
            else if (sortDescriptor.Member == nameof(WorkflowApprovalWidgetListResponseItem.IssueReporterFullName))
            {
                var parameter = Expression.Parameter(typeof(IssueApprovalEF), "y");
                // Same concatenation as for the approver, reached through Issue.Reporter; the
                // author case below differs only in using Issue.Author.
                return Expression.Lambda<Func<IssueApprovalEF, object>>(
                    Expression.Add(
                        Expression.Add(
                            Expression.Property(Expression.Property(Expression.Property(parameter, nameof(IssueApprovalEF.Issue)), nameof(IssueEF.Reporter)), nameof(PersonEF.FirstName)),
                            Expression.Constant(" ", typeof(string)),
                            typeof(string).GetMethod("Concat", new[] { typeof(string), typeof(string) })),
                        Expression.Property(Expression.Property(Expression.Property(parameter, nameof(IssueApprovalEF.Issue)), nameof(IssueEF.Reporter)), nameof(PersonEF.LastName)),
                        typeof(string).GetMethod("Concat", new[] { typeof(string), typeof(string) })),
                    parameter);
            }
            else if (sortDescriptor.Member == nameof(WorkflowApprovalWidgetListResponseItem.IssueAuthorFullName))
            {
                var parameter = Expression.Parameter(typeof(IssueApprovalEF), "y");
                return Expression.Lambda<Func<IssueApprovalEF, object>>(
                    Expression.Add(
                        Expression.Add(
                            Expression.Property(Expression.Property(Expression.Property(parameter, nameof(IssueApprovalEF.Issue)), nameof(IssueEF.Author)), nameof(PersonEF.FirstName)),
                            Expression.Constant(" ", typeof(string)),
                            typeof(string).GetMethod("Concat", new[] { typeof(string), typeof(string) })),
                        Expression.Property(Expression.Property(Expression.Property(parameter, nameof(IssueApprovalEF.Issue)), nameof(IssueEF.Author)), nameof(PersonEF.LastName)),
                        typeof(string).GetMethod("Concat", new[] { typeof(string), typeof(string) })),
                    parameter);
            }
            else if (sortDescriptor.Member == nameof(WorkflowApprovalWidgetListResponseItem.ApprovalAssetsFormatted))
            {
                // Sort by number of asset relations
                var parameter = Expression.Parameter(typeof(IssueApprovalEF), "y");
                // Finds Enumerable.Count<T>(IEnumerable<T>, Func<T, bool>) by its signature and
                // closes it over IssueApprovalRelationEF. Single throws if no overload or more
                // than one overload fits.
                var countMethod = typeof(Enumerable).GetMethods()
                    .Single(m1 => m1.Name == "Count" && m1.IsGenericMethodDefinition && m1.IsStatic && m1.GetGenericArguments().Length == 1 && m1.GetParameters().Length == 2 &&
                        m1.ReturnType == typeof(int) && m1.GetParameters().Select(p => p.ParameterType).SequenceEqual(new[] { typeof(IEnumerable<>).MakeGenericType(m1.GetGenericArguments()[0]), typeof(Func<,>).MakeGenericType(m1.GetGenericArguments()[0], typeof(bool)) }))
                    .MakeGenericMethod(typeof(IssueApprovalRelationEF));

                var relationParameter = Expression.Parameter(typeof(IssueApprovalRelationEF), "x");
                // The predicate is x => x.IssueRelation.AssetId.HasValue, so the sort key is the
                // number of asset relations. An approval with two asset relations and one CI
                // relation sorts as 2.
                var predicate = Expression.Lambda<Func<IssueApprovalRelationEF, bool>>(
                    Expression.Property(Expression.Property(Expression.Property(relationParameter, nameof(IssueApprovalRelationEF.IssueRelation)), nameof(IssueRelationEF.AssetId)), nameof(Nullable<Guid>.HasValue)),
                    relationParameter);

                // Expression.Convert boxes the int count so the lambda fits the object-returning
                // signature.
                return Expression.Lambda<Func<IssueApprovalEF, object>>(
                    Expression.Convert(Expression.Call(null, countMethod, Expression.Property(parameter, nameof(IssueApprovalEF.IssueApprovalRelation)), predicate),
                    typeof(object)),
                    parameter);
            }
            else if (sortDescriptor.Member == nameof(WorkflowApprovalWidgetListResponseItem.ApprovalConfigurationItemsFormatted))
            {
                // Sort by number of CI relations
                var parameter = Expression.Parameter(typeof(IssueApprovalEF), "y");
                // Same Count overload lookup as for assets; only the predicate differs.
                var countMethod = typeof(Enumerable).GetMethods()
                    .Single(m1 => m1.Name == "Count" && m1.IsGenericMethodDefinition && m1.IsStatic && m1.GetGenericArguments().Length == 1 && m1.GetParameters().Length == 2 &&
                        m1.ReturnType == typeof(int) && m1.GetParameters().Select(p => p.ParameterType).SequenceEqual(new[] { typeof(IEnumerable<>).MakeGenericType(m1.GetGenericArguments()[0]), typeof(Func<,>).MakeGenericType(m1.GetGenericArguments()[0], typeof(bool)) }))
                    .MakeGenericMethod(typeof(IssueApprovalRelationEF));

                var relationParameter = Expression.Parameter(typeof(IssueApprovalRelationEF), "x");
                // Counts relations whose IssueRelation has a ConfigurationItemId, so rows sort by
                // their number of CIs.
                var predicate = Expression.Lambda<Func<IssueApprovalRelationEF, bool>>(
                    Expression.Property(Expression.Property(Expression.Property(relationParameter, nameof(IssueApprovalRelationEF.IssueRelation)), nameof(IssueRelationEF.ConfigurationItemId)), nameof(Nullable<Guid>.HasValue)),
                    relationParameter);

                return Expression.Lambda<Func<IssueApprovalEF, object>>(
                    Expression.Convert(Expression.Call(null, countMethod, Expression.Property(parameter, nameof(IssueApprovalEF.IssueApprovalRelation)), predicate),
                    typeof(object)),
                    parameter);
            }
            else if (sortDescriptor.Member == nameof(WorkflowApprovalWidgetListResponseItem.ApprovalResultFormatted))
            {
                // The nullable result is boxed and used directly as the sort key.
                return (Expression<Func<IssueApprovalEF, object>>)(y => y.ApprovalResult);
            }

            // Members not listed above get null.
            return null;
        }

        #endregion Utility
    }
}
