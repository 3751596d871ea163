/*
 * Returns the inline list of preview records for one issue after a permission check.
 * DataPermissionService must grant Read on the issue; otherwise a Forbidden result is returned and
 * no previews are read. The list comes from the preview repository's GetAllForIssueInline, which
 * receives the issue Id and the query for its remaining options.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssuePreview.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.IssuePreview.QueryHandlers
{
    public class GetIssuePreviewInlineListQueryHandler : GetListQueryHandler<GetIssuePreviewInlineListQuery, Domain.Entities.HelpDesk.IssuePreview>
    {
        private readonly DataPermissionService dataPermissionService;
        public GetIssuePreviewInlineListQueryHandler(DAOContext context, IMapper mapper, DataPermissionService dataPermissionService) : base(context, mapper)
        {
            this.dataPermissionService = dataPermissionService;
        }
        protected override IReadDAORepository<Domain.Entities.HelpDesk.IssuePreview> GetReadDAORepository()
        {
            return _context.IssuePreviewRepository;
        }

        public override async Task<ICommandResult> Handle(GetIssuePreviewInlineListQuery request, CancellationToken cancellationToken)
        {
            // Access is judged on the parent issue rather than on the preview rows themselves.
            if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.IssueId, AccessLevel.Read))
            {
                return new CommandResult(Utilities.ResultStatus.Forbidden);
            }
            return new CommandResult(await _context.IssuePreviewRepository.GetAllForIssueInline(request.IssueId, request));
        }
    }
}
