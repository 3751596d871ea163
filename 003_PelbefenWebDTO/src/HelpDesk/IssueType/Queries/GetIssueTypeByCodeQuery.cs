/*
 * MediatR request that asks for the issue type matching IssueTypeCode; its handler answers with an
 * ICommandResult, and the query also carries DataQuery's members.
 */
namespace Pelbefen.Web.DTO.HelpDesk.IssueType.Queries
{
    using MediatR;

    using Pelbefen.Utilities.DataQueries;
    using Pelbefen.Web.DTO.Common.Commands;

    public class GetIssueTypeByCodeQuery : DataQuery, IRequest<ICommandResult>
    {
        public Guid IssueTypeCode { get; set; }
    }
}
