/*
 * Handles the MediatR query for the persons related to a knowledge base post. Access to the post
 * is checked through the data permission service before the relation repository is queried, and
 * either outcome is returned wrapped in a command result.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Queries;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.KnowledgeBasePost.QueryHandlers
{
    public class GetRelatedPersonsToKnowledgeBasePostListQueryHandler : IRequestHandler<GetRelatedPersonsToKnowledgeBasePostListQuery, ICommandResult>
    {
        private readonly DataPermissionService dataPermissionService;
        private readonly DAOContext context;
        public GetRelatedPersonsToKnowledgeBasePostListQueryHandler(DAOContext context, DataPermissionService dataPermissionService)
        {
            this.context = context;
            this.dataPermissionService = dataPermissionService;
        }

        /// <summary>
        /// A denied check returns a Forbidden result without querying the repository, so callers
        /// get a status rather than an empty list.
        /// </summary>
        public async Task<ICommandResult> Handle(GetRelatedPersonsToKnowledgeBasePostListQuery request, CancellationToken cancellationToken)
        {
            // Only the persons of a post that the caller may read are listed.
            if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.KnowledgeBasePost, request.PostId, AccessLevel.Read))
                return new CommandResult(Utilities.ResultStatus.Forbidden);

            // The whole request goes to the repository along with its post id and system code.
            return new CommandResult(await context.KnowledgeBasePostRelationRepository.GetAllRelatedPersonForListAsync(request, request.PostId, request.ContextSystemCode));
        }
    }
}
