/*
 * Single issue query with a flag marking that the issue is fetched for editing.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

public class GetIssueQuery : BaseQuery
{
    public bool IsToEdit { get; set; }
}
