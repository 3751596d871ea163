/*
 * Lists the files attached to an issue after checking that the caller may read that issue.
 * Depending on the query flags, it loads either all issue attachments or only those in the
 * content-attachment relation context. It can also append attachments from the issue's comments,
 * and it returns everything newest first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FileResource.Queries;

namespace Pelbefen.BusinessLogic.Core.FileResource.QueryHandlers
{
    public class GetFileResourceByIssueIdListQueryHandler : GetListQueryHandler<GetFileResourceByIssueIdListQuery, Domain.Entities.FileResource>
    {
        /// <summary>
        /// Decides read access to the issue before any attachment is loaded.
        /// </summary>
        private readonly DataPermissionService dataPermissionService;

        public GetFileResourceByIssueIdListQueryHandler(
            DAOContext context,
            IMapper mapper,
            DataPermissionService dataPermissionService) : base(context, mapper)
        {
            this.dataPermissionService = dataPermissionService;
        }

        protected override IReadDAORepository<Domain.Entities.FileResource> GetReadDAORepository()
        {
            throw new NotImplementedException();
        }

        public override async Task<ICommandResult> Handle(GetFileResourceByIssueIdListQuery request, CancellationToken cancellationToken)
        {
            // The permission check comes first, so a caller without read access gets Forbidden and
            // no data query runs.
            if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.IssueId, AccessLevel.Read))
            {
                return new CommandResult(ResultStatus.Forbidden);
            }
            
            List<Web.DTO.Core.FileResource.FileResourceDto> result;

            // OmmitContentAttachments is checked before OnlyContentAttachments, so when both are
            // set the first one decides.
            if (request.OmmitContentAttachments)
            {
                result = await _context.FileResourceRepository.GetAllAssociatedWithIssueList(request.IssueId);
            }
            else if (request.OnlyContentAttachments)
            {
                // The relation context id is looked up by its system code. It may be null and is
                // passed on unchanged to narrow the attachment query.
                Guid? relationContextId = await _context.IssueRelationContextRepository.GetRelationContextIdBySystemCode(IssueAttachmentRelationContextCode.ContentAttachment);
                result = await _context.FileResourceRepository.GetAllAssociatedWithIssueList(request.IssueId, relationContextId);
            }
            else
            {
                result = await _context.FileResourceRepository.GetAllAssociatedWithIssueList(request.IssueId);
            }
            // Comment attachments are appended after the branch above, whichever attachment set
            // was loaded.
            if (request.IncludeIssueCommentAttachments)
            {
                result.AddRange(await _context.FileResourceRepository.GetAllAssociatedWithIssueCommentsList(request.IssueId));
            }

            // Sorting happens after merging, so issue and comment attachments end up interleaved
            // by CreatedDate, latest first.
            return new CommandResult(new DataAccessResult<Web.DTO.Core.FileResource.FileResourceDto>(
                               result.OrderByDescending(x => x.CreatedDate).ToList()));
        }
    }
}
