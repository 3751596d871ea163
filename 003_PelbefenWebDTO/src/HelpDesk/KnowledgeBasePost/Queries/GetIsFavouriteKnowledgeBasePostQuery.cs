/*
 * MediatR request whose handler answers with a bool for the given PostId.
 */
using MediatR;

namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Queries
{
    public class GetIsFavouriteKnowledgeBasePostQuery : IRequest<bool>
    {
        public Guid PostId { get; set; }
    }
}
