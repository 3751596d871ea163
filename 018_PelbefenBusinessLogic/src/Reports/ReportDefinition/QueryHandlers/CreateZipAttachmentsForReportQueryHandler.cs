/*
 * Bundles every file attached to the issues a saved report selects into one zip. The report
 * definition is loaded with its translated name, and its JSON data parameters are turned into
 * issue filters. The matching issues are fetched with their related-file links, and those
 * attachments are joined with the files on each issue's comments. Each file is passed through
 * FileResourceService, then ZipHelper packs them all. The zip is saved as a new file resource and
 * committed, and it is returned to the caller only when the commit reports written rows.
 */
using MediatR;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Services.Common.Reports;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.BusinessLogic.Helpers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.ReportDefinitions;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Reports.ReportData.Queries;
using System.Linq;
using Pelbefen.Domain.Entities.HelpDdesk;
using System.IO.Compression;

namespace Pelbefen.BusinessLogic.Reports.ReportDefinition.QueryHandlers
{
  public class CreateZipAttachmentsForReportQueryHandler : IRequestHandler<CreateZipAttachmentsForReportQuery, ICommandResult>
  {
    private readonly DAOContext context;
    private readonly ILogger<CreateZipAttachmentsForReportQueryHandler> logger;

    public CreateZipAttachmentsForReportQueryHandler(DAOContext context, ILogger<CreateZipAttachmentsForReportQueryHandler> logger)
    {
      this.context = context;
      this.logger = logger;
    }

    public async Task<ICommandResult> Handle(CreateZipAttachmentsForReportQuery request, CancellationToken cancellationToken)
    {
      var query = new DataQuery();
      // Name and its Entries are included so the zip file name can be read in the user's language
      // later.
      query.AddWith(nameof(Domain.Entities.ReportDefinitions.ReportDefinition.Name));
      query.AddWith(nameof(Domain.Entities.ReportDefinitions.ReportDefinition.Name) + "." + nameof(Domain.Entities.ReportDefinitions.ReportDefinition.Name.Entries));
      var result = await context.ReportDefinitionRepository.GetAsync(request.Id, query);
      // The Id must match an existing definition; with no match, report is null and the next line
      // throws.
      var report = result.Data.FirstOrDefault();
      // The type is loaded in a separate call and attached to the entity; ReportDefinitionTypeId
      // must have a value, or .Value throws.
      report.ReportDefinitionType = (await context.ReportDefinitionTypeRepository.GetAsync(report.ReportDefinitionTypeId.Value)).Data.FirstOrDefault();
      var definition = JsonConvert.DeserializeObject<ReportDataParameters>(report.DataParameters);
      // The report service's own filter translation is reused, so the zip covers the same issues
      // the report selects.
      var issuesQuery = ReportDefinitionService.BuildDataQuery(logger, definition.Filters);
      // These three includes each go one level deeper, bringing in the relations, their attachment
      // and that attachment's file repository.
      issuesQuery.AddWith($"{nameof(Issue.IssueRelationIssue)}");
      issuesQuery.AddWith($"{nameof(Issue.IssueRelationIssue)}.{nameof(Domain.Entities.HelpDesk.IssueRelation.FileAttachment)}");
      issuesQuery.AddWith($"{nameof(Issue.IssueRelationIssue)}.{nameof(Domain.Entities.HelpDesk.IssueRelation.FileAttachment)}.{nameof(Domain.Entities.FileResource.FileRepository)}");

      var issues = (await context.IssueRepository.GetAllAsync(issuesQuery)).Data;

      // Relations without an attachment and issues with no relation list are dropped; duplicate
      // files are not removed.
      List<FileResource> attachments = issues
          .Where(x => x.IssueRelationIssue != null)
          .SelectMany(x => x.IssueRelationIssue
          .Where(a => a.FileAttachment != null)
          .Select(y => y.FileAttachment)).ToList();

      // Comment files need one repository call per issue, so the cost grows with the number of
      // issues.
      foreach (var issue in issues)
      {
        var commentFiles = await context.FileResourceRepository.GetAllAssociatedWithIssueCommentsListBO(issue.Id);
        attachments.AddRange(commentFiles);
      }

      var fileResourceService = new FileResourceService(context, logger);

      // Files are processed one at a time, in list order, and the zip is then built from these
      // same objects.
      foreach (var file in attachments)
      {
        await fileResourceService.GetFileResource(file);
      }

      // Optimal compression favours a smaller archive over speed.
      var zipBytes = await Pelbefen.BusinessLogic.Helpers.ZipHelper.CreateZipAsync(attachments, CompressionLevel.Optimal);

      // Build zip file resource to save in the database because it's being passed on to the UI and the download component.
      FileResource zipFileResource = new FileResource
      {
        Id = Guid.NewGuid(),
        Name = $"{report.Name.GetText(context.UserLanguage)}_attachments_{DateTime.Now:yyyyMMddHHmmss}.zip",
        Content = zipBytes,
        ContentLength = zipBytes.Length,
        ContentType = "application/octet-stream",
      };

      // Nothing reaches the database until the commit below.
      await fileResourceService.SaveFileResource(zipFileResource);
      var commandResult = await context.CommitAsync();

      // A commit that writes no rows counts as failure, and the zip is then not returned.
      if (commandResult != 0)
      {
        return new CommandResult()
        {
          Data = new List<FileResource>() { zipFileResource },
          CommandStatus = Utilities.ResultStatus.OK,
        };
      }
      else
      {
        return new CommandResult()
        {
          CommandStatus = Utilities.ResultStatus.InternalServerError,
        };
      }
    }
  }
}
