/*
 * Lists projects as ProjectDto items. When the request is tied to an issue, the handler first
 * checks that the caller may read that issue. If the check fails, it answers Forbidden instead of
 * running the query. Otherwise it fetches projects through the base read repository and copies the
 * Id, Name and Description of each one into a DTO.
 */
using Pelbefen.Utilities;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Project;
using Pelbefen.Web.DTO.Project.Queries;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Microsoft.EntityFrameworkCore;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Projects.QueryHandlers
{
    public class GetProjectListQueryHandler : GetListQueryHandler<GetProjectListQuery, Project, ProjectDto>, IRequestHandler<GetProjectListQuery, ICommandResult>
    {
        /// <summary>
        /// Used only for the issue read check when AssignedToIssueId is set.
        /// </summary>
        private readonly DataPermissionService dataPermissionService;

        public GetProjectListQueryHandler(DAOContext context, IMapper mapper,
            DataPermissionService dataPermissionService) : base(context, mapper)
        {
            this.dataPermissionService = dataPermissionService;
        }

        protected override Pelbefen.DataAccess.Core.Repositories.Common.IReadDAORepository<Project> GetReadDAORepository()
            => _context.ProjectDAORepository;

        public override async Task<ICommandResult> Handle(GetProjectListQuery request, CancellationToken cancellationToken)
        {
            // The permission check runs only when the query names an issue. Without
            // AssignedToIssueId, no access check happens here.
            if (request.AssignedToIssueId.HasValue)
            {
                // Read access is checked on the Issue business object, identified by the issue id
                // from the request.
                var hasPermission =
                    await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.AssignedToIssueId.Value, AccessLevel.Read);
                // Forbidden is returned before any project data is queried.
                if (!hasPermission)
                    return new CommandResult(ResultStatus.Forbidden);
            }
            
            // GetAllAsync uses the request as its query. Convert then projects each Project into a
            // ProjectDto by hand, filling just Id, Name and Description, so the mapper is not used
            // for this list.
            return new CommandResult(
                (await GetReadDAORepository()
                    .GetAllAsync(request)).Convert(x => new ProjectDto { Id = x.Id, Name = x.Name, Description = x.Description })
            );
        }
    }
}
