/*
 * Answers whether the calling user has marked a given knowledge base post as a favourite. It
 * returns a bare bool rather than a command result.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.KnowledgeBasePost.QueryHandlers {
    public class GetIsFavouriteKnowledgeBasePostRateQueryHandler : IRequestHandler<GetIsFavouriteKnowledgeBasePostQuery, bool> {
        private readonly ICallingUserService callingUserService;
        private readonly DAOContext context;

        public GetIsFavouriteKnowledgeBasePostRateQueryHandler(ICallingUserService callingUserService, DAOContext context)
        {
            this.callingUserService = callingUserService;
            this.context = context;
        }
        public async Task<bool> Handle(GetIsFavouriteKnowledgeBasePostQuery request, CancellationToken cancellationToken) {
            // The marking repository is queried with the caller's identity id and the post id. A
            // caller with no identity id makes .Value throw an InvalidOperationException before
            // the query runs.
            return await context.KnowledgeBasePostMarkingRepository.GetIsFavouriteAsync(
                callingUserService.IdentityId!.Value, request.PostId);
        }
    }
}
