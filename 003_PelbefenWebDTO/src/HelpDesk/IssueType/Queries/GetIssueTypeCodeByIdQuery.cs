/*
 * MediatR request that turns an IssueTypeId into that type's code, answered with an
 * ICommandResult.
 */
namespace Pelbefen.Web.DTO.HelpDesk.IssueType.Queries
{
    using MediatR;

    using Pelbefen.Web.DTO.Common.Commands;

    public class GetIssueTypeCodeByIdQuery : IRequest<ICommandResult>
    {
        public Guid IssueTypeId { get; set; }
    }
}
