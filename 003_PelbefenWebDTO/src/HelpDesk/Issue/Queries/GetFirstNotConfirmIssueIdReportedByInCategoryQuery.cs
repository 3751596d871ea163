/*
 * MediatR request keyed by a reporter id and a category id, with an optional questionnaire flag
 * that can be true, false or absent. Its handler returns an ICommandResult.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

public class GetFirstNotConfirmIssueIdReportedByInCategoryQuery : IRequest<ICommandResult>
{    
    public Guid ReporterId { get; set; }
    public Guid IssueCategoryId { get; set; }
    public bool? IsQuestionnaireFill { get; set; }
}
