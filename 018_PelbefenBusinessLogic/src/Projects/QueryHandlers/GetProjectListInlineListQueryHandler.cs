/*
 * Returns the project list for inline lists. It reads straight from the project repository,
 * filters by the request's ProjectIds, and wraps the result in a CommandResult.
 */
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
    /// <summary>
    /// Registered with MediatR for GetProjectListInlineListQuery, and it builds on
    /// GetListQueryHandler for Project.
    /// </summary>
    public class GetProjectListInlineListQueryHandler : GetListQueryHandler<GetProjectListInlineListQuery, Project>, IRequestHandler<GetProjectListInlineListQuery, ICommandResult>
    {

        public GetProjectListInlineListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override Pelbefen.DataAccess.Core.Repositories.Common.IReadDAORepository<Project> GetReadDAORepository()
            => _context.ProjectDAORepository;

        public override async Task<ICommandResult> Handle(GetProjectListInlineListQuery request, CancellationToken cancellationToken)
        {
            
            // The request serves both as the query object and as the source of the ProjectIds
            // filter. The repository's result is returned without being converted to DTOs.
            return new CommandResult(
                 (await _context
                     .ProjectDAORepository
                     .GetAllForListAsync(request,  request.ProjectIds))
             );
        }
    }
}
