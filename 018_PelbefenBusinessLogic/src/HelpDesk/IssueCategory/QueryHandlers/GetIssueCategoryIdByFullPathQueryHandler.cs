/*
 * Maps a full category path to a category id, rejecting a null or empty path before the repository
 * is queried. The constructor resolves the localizer from the service provider, and the handler
 * uses it only for that rejection message. The id that is found, or null, is returned as a
 * one-element List<Guid?> with status OK.
 */
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory.Queries;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelbefen.Utilities;


namespace Pelbefen.BusinessLogic.HelpDesk.IssueCategory.QueryHandlers
{
    public class GetIssueCategoryIdByFullPathQueryHandler : IRequestHandler<GetIssueCategoryIdByFullPathQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly IStringLocalizer<SharedResource> localizer;

        public GetIssueCategoryIdByFullPathQueryHandler(DAOContext context, IServiceProvider serviceProvider)
        {
            this.context = context;
            localizer = serviceProvider.GetService<IStringLocalizer<SharedResource>>();
        }
        public async Task<ICommandResult> Handle(GetIssueCategoryIdByFullPathQuery request, CancellationToken cancellationToken)
        {

            // An empty path yields UnprocessableEntity and no lookup, and the localization key
            // doubles as the message text.
            if (string.IsNullOrEmpty(request.FullPath))
            {
                return new CommandResult(ResultStatus.UnprocessableEntity, localizer["Full category path not provided!"].Value);
            }


            // IgnoreCase is forwarded as given, so the repository decides how path text is
            // compared.
            var issueCategoryId = await context.IssueCategoryRepository.GetCategoryIdByFullPath(request.FullPath, request.IgnoreCase);

            // No match still gives status OK, with Data holding a single null.
            return new CommandResult
            {
                Data = new List<Guid?> { issueCategoryId },
                CommandStatus = ResultStatus.OK,

            };
        }
    }
}
