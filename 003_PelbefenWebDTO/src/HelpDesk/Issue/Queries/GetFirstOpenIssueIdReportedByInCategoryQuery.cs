/*
 * Uses the same reporter and category key as the not-confirmed variant but has no questionnaire
 * flag. Its handler returns an ICommandResult.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

public class GetFirstOpenIssueIdReportedByInCategoryQuery : IRequest<ICommandResult>
{
    public Guid ReporterId { get; set; }
    public Guid IssueCategoryId { get; set; }
}
