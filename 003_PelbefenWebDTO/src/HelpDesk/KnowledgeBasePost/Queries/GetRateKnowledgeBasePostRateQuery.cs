/*
 * MediatR request for a post's rating, answered with an ICommandResult; the type is also a
 * DataQuery.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Queries
{
    public class GetRateKnowledgeBasePostRateQuery : DataQuery, IRequest<ICommandResult>
    {
        public Guid PostId { get; set; }
    }
}
