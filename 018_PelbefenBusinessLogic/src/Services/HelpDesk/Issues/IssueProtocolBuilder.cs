/*
 * Builds a report-based protocol for a set of issues, saves the generated file, and links it back
 * to those issues. BuidAsync prepares the report and then GetData, which loads each issue along
 * with its comments, work logs, attachments, history, approvals, access permissions and assets.
 * SaveAsync relies on the issues already being loaded: it names and renders the file, then adds a
 * protocol relation for each issue id. If enabled, it also adds an attachment relation and a
 * history entry for each issue, and commits everything once at the end.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Extensions;
using Pelbefen.BusinessLogic.Services.Common.Protocols;
using Pelbefen.BusinessLogic.Services.Other;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.AssetManagement.Protocols;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.Protocol;
using FastReport;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.Issues
{
    /// <summary>
    /// Provides protocol building functionality for issues, including data preparation, report generation, and file
    /// attachment management.
    /// </summary>
    /// <remarks>IssueProtocolBuilder is designed to generate protocol reports for one or more issues, supporting
    /// both designer preview and saving of the generated protocol. It manages the retrieval of issue data, report
    /// construction, and the assignment of generated protocols to issues and related entities.</remarks>
    public class IssueProtocolBuilder : ProtocolBuilder
    {
        /// <summary>
        /// Ids the protocol covers; not readonly because GetReportToDesigner replaces it with a
        /// single sample issue.
        /// </summary>
        private List<Guid> issueIds;
        /// <summary>
        /// Also used as the fallback when the configuration flag for automatic attachments is read,
        /// and must itself be true for attachments to be added.
        /// </summary>
        private readonly bool assignToIssue;

        public IssueProtocolBuilder(DAOContext context, ICallingUserService callingUserService, IServiceProvider serviceProvider,
          ILogger<IssueProtocolBuilder> logger, Guid protcolDefinitionId, LanguageCode lang, List<Guid> issueIds, bool assignToIssue = true)
            : base(context, callingUserService, serviceProvider, logger, protcolDefinitionId, lang)
        {
            this.issueIds = issueIds;
            this.assignToIssue = assignToIssue;
        }
        /// <summary>
        /// Stays null until GetData runs; SaveAsync and CreateFileNameFromMask read it without a
        /// null check.
        /// </summary>
        private List<IssueProtocolDto>? issues;

        public override async Task BuidAsync()
        {
            await InitializeReport();
            await GetData();
            // Exposes the loaded issue list to the report under the data source name "Issues".
            RegisterData(issues, "Issues", 4);
        }
        public override async Task<Guid> SaveAsync()
        {
            // For issues numbered A and B this gives "A, B", which is appended to the definition
            // name as the rendered protocol name.
            var issueNumbers = string.Join(", ", issues.Select(x => x.Number));
            var protocolName = $"{ProtocolDefinition.Name} {issueNumbers}";
            // Without a mask, the file name is date placeholders followed by the definition name;
            // a mask is used as written apart from the %IssueNumber% substitution.
            var newFileName = string.IsNullOrEmpty(ProtocolDefinition.Mask) ? "%YYYY%_%MM%_%DD%_" + ProtocolDefinition.Name : CreateFileNameFromMask();
            var newFileBytes = PrepareReport(protocolName);
            var file = await AddFile(newFileBytes, newFileName);

            // A single generated file is shared by every issue id, so each relation points to the
            // same file id.
            foreach (var issueId in issueIds)
            {
                await AssignProtocol(file.Id, ProtocolDefinition.Id, issueId);
            }

            // The configured value is read with assignToIssue as its default, and both must be
            // true.
            if (await context.Configuration.GetBoolValue("ServiceDeskAutomaticAddingGeneratedProtocolsAsIssueAttachmentsEnabled", assignToIssue) && assignToIssue)
            {
                foreach (var issueId in issueIds)
                {
                    await AddIssueAttachment(issueId, file.Id, file.Name);
                }
            }

            // The relations and history entries added above are saved together in this one commit.
            await context.CommitAsync();
            return file.Id;
        }
        private string CreateFileNameFromMask()
        {
            var mask = ProtocolDefinition.Mask;
            if (mask.Contains("%IssueNumber%"))
            {
                var issueNumbers = string.Join(",", issues.Select(x => x.Number));
                // Characters not allowed in file names become underscores, so numbers "HD/12" and
                // "HD:13" become "HD_12,HD_13".
                issueNumbers = issueNumbers.Replace("/", "_").Replace("\\", "_").Replace(":", "_").Replace("*", "_").Replace("?", "_").Replace("\"", "_").Replace("<", "_").Replace(">", "_").Replace("|", "_");
                mask = mask.Replace("%IssueNumber%", issueNumbers);
            }
            return mask;
        }
        /// <summary>
        /// Builds the report against the first stored issue so the designer has sample data, or
        /// against no issues when none exist.
        /// </summary>
        public override async Task<Report> GetReportToDesigner()
        {
            Guid? id = await context.IssueRepository.GetFirstId();
            // Overwrites the ids given to the constructor, so a later SaveAsync on this instance
            // would use this sample list.
            issueIds = new List<Guid>();
            if (id != null)
                issueIds.Add(id.Value);
            await BuidAsync();
            return GetReport();
        }
        /// <summary>
        /// The Parameters JSON holds the ids of all loaded issues plus the first protocol detail's
        /// numbers, so every relation created in one save gets the same parameters.
        /// </summary>
        protected override async Task AssignProtocol(Guid fileId, Guid definitionId, Guid issueId)
        {
            var relation = new ProtocolRelation()
            {
                FileId = fileId,
                ProtocolDefinitionId = definitionId,
                IssueId = issueId,
                CreatedDate = DateTime.UtcNow,
                LanguageCode = lang,
                Parameters = JsonConvert.SerializeObject(new
                {
                    IssueIds = issues?.Select(x => x.Id),
                    SLANumber = protocolDetails?.FirstOrDefault()?.AutoNumber,
                    SLANumberString = protocolDetails?.FirstOrDefault()?.Number
                })
            };
            await context.ProtocolRepository.AddAsync(relation);
        }
        /// <summary>
        /// Each related list is fetched once for all ids and then split per issue by IssueId, while
        /// assets are queried separately for each issue.
        /// </summary>
        public override async Task GetData()
        {
            var tempIssues = await context.IssueRepository.GetIssueProtocolList(issueIds);
            issues = tempIssues;
            var issueComments = await context.IssueCommentRepository.GetCommentProtocolList(issueIds);
            var issueWorklogs = await context.IssueWorkLogRepository.GetWorkLogProtocolList(issueIds);
            var isseuAttachments = await context.IssueRepository.GetIssueAttachmentProtocolList(issueIds);
            var issueHistory = await context.IssueHistoryRepository.GetHistoryProtocolList(issueIds);
            var isseuApprovals = await context.IssueApprovalRepository.GetApprovalProtocolList(issueIds);
            var issueAccessPermissions = await context.CIRelationRepository.GetAccessPermissionProtocolListForIssues(issueIds);

            foreach (var issue in issues)
            {
                issue.Comments = issueComments.Where(x => x.IssueId == issue.Id).ToList();
                foreach (var comment in issueComments)
                {
                    comment.Content = await new InLineImageReplacingService(context).ReplaceImagesToBase64(comment.Content);
                }
                // LastComment is the newest comment by CreatedDate, or null when the issue has
                // none.
                issue.LastComment = issue.Comments?.OrderBy(x => x.CreatedDate).LastOrDefault();
                issue.WorkLogs = issueWorklogs.Where(x => x.IssueId == issue.Id)?.OrderBy(x => x.CreatedAt).ToList();
                issue.Attachments = isseuAttachments.Where(x => x.IssueId == issue.Id).ToList();
                issue.History = issueHistory.Where(x => x.IssueId == issue.Id)?.OrderBy(x => x.Date).ToList();
                issue.Approvals = isseuApprovals.Where(x => x.IssueId == issue.Id).ToList();
                issue.AccessPermissions = issueAccessPermissions.Where(x => x.IssueId == issue.Id).ToList();
                // The two nulls leave the other filters of the asset query unset, so only this
                // issue's id restricts it.
                issue.Assets = await context.AssetRepository.GetAssetProtocolList(null, null, [issue.Id]);

                // Inline images in the description are replaced with base64 content so the report
                // can render them without fetching them separately.
                issue.Description = await new InLineImageReplacingService(context).ReplaceImagesToBase64(issue.Description);

                // Only image attachments receive base64 content, loaded by their file id; other
                // attachments keep Content as returned by the query.
                foreach (var attachment in issue.Attachments)
                {
                    if (attachment.IsImage)
                    {
                        attachment.Content = await new InLineImageReplacingService(context).FRGetImageBase64Content(attachment.FileId);
                    }
                }
            }
        }
        /// <summary>
        /// Adds the file as an issue attachment and records a Create history entry for the
        /// attachment attribute; neither is committed here.
        /// </summary>
        private async Task AddIssueAttachment(Guid issueId, Guid fileId, string fileName)
        {
            var issueRelation = new Pelbefen.Domain.Entities.HelpDesk.IssueRelation()
            {
                IssueId = issueId,
                FileAttachmentId = fileId,
                DralaDexId = context.DralaDexId,
                CreatedDate = DateTime.UtcNow
            };
            await context.IssueRelationRepository.AddAsync(issueRelation);

            var historyService = new IssueHistoryService(context, callingUserService);
            var creteHistory = await historyService.PrepareIssueHistoryDO(issueId, SystemAttributeCode.IssueAttachments, null, null, fileId, fileName, AttributeChangeType.Create);
            await context.IssueHistoryRepository.AddAsync(creteHistory);
        }
        /// <summary>
        /// Returns an empty list before data has been loaded, rather than null.
        /// </summary>
        public List<IssueProtocolDto> GetIssues()
        {
            return issues ?? [];
        }
    }
}
