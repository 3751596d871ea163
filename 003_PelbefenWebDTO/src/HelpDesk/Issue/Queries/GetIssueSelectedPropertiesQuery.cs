/*
 * Single issue query that names, as strings, which issue properties to return.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Common.Queries;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

public class GetIssueSelectedPropertiesQuery : BaseQuery
{
    public List<string> PropertyName { get; set; }
}
