/*
 * MediatR request that looks up an issue type id from a Guid SystemCode, answered with an
 * ICommandResult.
 */
namespace Pelbefen.Web.DTO.HelpDesk.IssueType.Queries
{
    using MediatR;

    using Pelbefen.Web.DTO.Common.Commands;

    public class GetIssueTypeIdBySystemCodeQuery : IRequest<ICommandResult>
    {
        public Guid SystemCode { get; set; }
    }
}
