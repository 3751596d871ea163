/*
 * Answers the inline issue grid query by applying the view definition's stored data filter,
 * fetching the caller's issue access levels, optionally narrowing the request to the issue ids
 * behind one report group, and then loading the grid rows through the issue repository. After
 * loading, it fills in last-comment text and new-comment flags per row when those were requested
 * in the includes. It also attaches item styles computed from the view's UI templates for the
 * returned ids. The request object is changed along the way (CustomFilters, With, IssueIds), so
 * these changes must happen before the repository call reads it.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.Common.Reports;
using Pelbefen.BusinessLogic.Services.HelpDesk.Reports;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.QueryHandlers
{
    public class GetIssueGridInlineListQueryHandler : IRequestHandler<GetIssueGridInlineListQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly ICallingUserService userService;
        private readonly UserConditionalGroupService conditionalService;
        private readonly AutoMapper.IMapper mapper;
        public GetIssueGridInlineListQueryHandler(DAOContext context, ICallingUserService userService, UserConditionalGroupService conditionalService, AutoMapper.IMapper mapper)
        {
            this.context = context;
            this.userService = userService;
            this.conditionalService = conditionalService;
            this.mapper = mapper;
        }

        public async Task<ICommandResult> Handle(GetIssueGridInlineListQuery request, CancellationToken cancellationToken)
        {
            #region Apply View Definition Custom Filters
            await this.ApplyCustomFilters(request);
            #endregion

            // The last comment and its new-comment flag are no navigations of the issue: they are
            // taken out of the includes and read per row, as the issue list does.
            bool withLastComment = request.With?.Remove("LastComment") == true;
            // Remove returns true only when the entry was present; a null With yields false
            // through the null-conditional, so both flags stay off and the repository never sees
            // these two names.
            bool withHasNewComment = request.With?.Remove("HasNewComment") == true;

            // The same access levels are passed to both the report lookup and the grid query.
            var levels = await this.conditionalService.GetIssueDataAccessLevels();
            // A report group narrows the grid only when both a report id and a group id are sent;
            // otherwise the IssueIds from the request stay as they are.
            if (request.ReportId.HasValue && request.ReportGroupingObjectId != null)
                request.IssueIds = await this.GetReportGroupIssueIds(request, levels);

            var result = await this.context.IssueRepository.GetAllForGridAsyncNEW(request, userService.IdentityId, userService.UserId, userService.UserIsAgent(),
                levels);

            if (withLastComment)
            {
                // One repository call is made per row, so the cost grows with the number of rows
                // returned; LastCommentContent stays null when an issue has no comment.
                foreach (var row in result.Data)
                    row.LastCommentContent = (await this.context.IssueCommentRepository.GetLastForIssueAsync(row.Id, new Utilities.DataQueries.DataQuery())).Data.FirstOrDefault()?.Content;
            }

            if (withHasNewComment)
            {
                // Rows with no last comment, or whose last comment was written by the caller, are
                // skipped and keep HasNewComment as the repository returned it.
                foreach (var row in result.Data.Where(x => x.LastCommentUserIdentityId != null && x.LastCommentUserIdentityId != userService.IdentityId))
                {
                    var preview = (await this.context.IssuePreviewRepository.GetLasPreviewForUser(row.Id, userService.IdentityId)).Data.FirstOrDefault();
                    // With no preview record the flag is true; with a preview at 10:00 and a last
                    // comment at 10:05 it is true, and with a preview at 10:10 it is false.
                    row.HasNewComment = preview == null || preview.LastPreview < row.LastCommentDate;
                }
            }

            // When no ViewDefinitionId is sent, templates are looked up under Guid.Empty.
            var templates = await this.context.UIItemTemplates.GetAllByBusinessObject(Shared.Common.BusinessObjectType.Issue, request.ViewDefinitionId ?? Guid.Empty, new Utilities.DataQueries.DataQuery());
            var styles = await this.context.IssueRepository.GetItemStyles(templates.Data, result.Data.Select(x => x.Id));
            return new CommandResult(result) { Styles = styles };
        }

        /// <summary>
        /// The issues a user-defined report counted in the given group (and sub-group): the report's
        /// data, built as the report builds it, with the issue as the other grouping level, so each
        /// row pairs a group with one issue in it. Other report types keep the ids sent.
        /// </summary>
        private async Task<List<Guid>> GetReportGroupIssueIds(GetIssueGridInlineListQuery request, List<Domain.Entities.AccessLevels.Levels.IssueDataAccessLevel> levels)
        {
            var report = (await this.context.ReportDefinitionRepository.GetAsync(request.ReportId.Value)).Data.FirstOrDefault();
            // The ids sent are returned unchanged when the report is missing, has no type, or its
            // type is not the user-defined system code.
            if (report?.ReportDefinitionTypeId == null || (await this.context.ReportDefinitionTypeRepository.GetAsync(report.ReportDefinitionTypeId.Value)).Data.FirstOrDefault()?.SystemCode != Shared.SystemReportDefinitionTypeCode.UserDefined)
                return request.IssueIds;
            // DataParameters holds the report's saved settings as JSON, and its category, metric,
            // date aggregate and filters rebuild the query the report ran.
            var parameters = Newtonsoft.Json.JsonConvert.DeserializeObject<ReportDataParameters>(report.DataParameters);
            var builder = new ServiceDeskReportDataBuilder(this.context, this.userService, this.conditionalService, this.mapper);
            async Task<List<Web.DTO.Reports.ReportData.ReportDataDto>> Rows(string field, string subField) => (await builder.GetReportData(new Web.DTO.HelpDesk.Issue.Queries.GetIssueReportDataListQuery
            {
                ChartCategoryField = field, ChartField = subField, MetricsItem = parameters.MetricsItem, DateAggregate = parameters.GetDateAggregate(),
                DataSourceRequest = ReportDefinitionService.BuildDataQuery(null, parameters.Filters).DataSourceRequest
            }, field, subField, this.userService.UserId, !this.userService.UserIsAgent(), levels)).Data;

            // The first pass groups by the report's category with IssueId as the sub-level, so
            // SubgroupingObjectId carries the issue id for rows in the requested group.
            var ids = (await Rows(parameters.CategoryField, "IssueId")).Where(x => x.GroupingObjectId == request.ReportGroupingObjectId).Select(x => x.SubgroupingObjectId);
            // The second pass flips the order, putting IssueId first, so issue ids sit in
            // GroupingObjectId and the intersection keeps issues found in both the group and the
            // sub-group; for example, {A,B,C} and {B,C,D} give {B,C}.
            if (request.ReportSubGroupingObjectId != null)
                ids = ids.Intersect((await Rows("IssueId", parameters.Field)).Where(x => x.SubgroupingObjectId == request.ReportSubGroupingObjectId).Select(x => x.GroupingObjectId));
            // Guid.Parse throws if any collected id is not a GUID string.
            return ids.Select(Guid.Parse).ToList();
        }

        private async Task ApplyCustomFilters(GetIssueGridInlineListQuery request)
        {
            if (request.ViewDefinitionId.HasValue)
            {
                var viewDataFilter = await this.context.UIViewDataFilter.GetValueByViewDefinitionId(request.ViewDefinitionId.Value);
                // A null or empty stored filter leaves CustomFilters as sent; a non-empty one
                // replaces them with a single IssueDataFilter entry wrapping the stored value.
                if (!string.IsNullOrEmpty(viewDataFilter))
                    request.CustomFilters = [$"[IssueDataFilter, {viewDataFilter}]"];
            }
        }
    }
}
