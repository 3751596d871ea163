/*
 * MediatR request whose response type is Guid?, so callers must handle a null result.
 */
using MediatR;

namespace Pelbefen.Web.DTO.HelpDesk.IssueRelationContext.Queries
{
    public class GetIssueRelationContextIdByCodeQuery : IRequest<Guid?>
    {
        public Guid SystemCode { get; set; }
    }
}
