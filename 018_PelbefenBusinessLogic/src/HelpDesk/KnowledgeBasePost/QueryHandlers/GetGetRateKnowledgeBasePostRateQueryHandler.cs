/*
 * Looks up the calling user's own rating of one knowledge base post. It returns the rating's rate
 * value and liked flag as a KnowledgeBasePostRateDto wrapped in a data access result. When the
 * user has no rating for that post, the result carries status Forbidden and no data.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.KnowledgeBasePost.QueryHandlers {
    public class GetGetRateKnowledgeBasePostRateQueryHandler : IRequestHandler<GetRateKnowledgeBasePostRateQuery, ICommandResult> {
        private readonly ICallingUserService callingUserService;
        private readonly DAOContext context;

        public GetGetRateKnowledgeBasePostRateQueryHandler(ICallingUserService callingUserService, DAOContext context)
        {
            this.callingUserService = callingUserService;
            this.context = context;
        }
        public async Task<ICommandResult> Handle(GetRateKnowledgeBasePostRateQuery request, CancellationToken cancellationToken) {
            var rate =
                await context.KnowledgeBasePostRatingRepository.GetAsync(callingUserService.IdentityId!.Value, request.PostId);
            if (rate == null) {
                var result = new CommandResult();
                result.CommandStatus = Utilities.ResultStatus.Forbidden;
                return result;
            }
            // Only the two rating fields are copied into the DTO; the rating entity itself is not
            // returned.
            return new CommandResult(new DataAccessResult<KnowledgeBasePostRateDto>(new KnowledgeBasePostRateDto() {
                RateValue = rate.Rate,
                IsLiked = rate.IsLiked
            }));
        }
    }
}
