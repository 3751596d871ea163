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
using Pelbefen.BusinessLogic.Discovery.Services;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Enums;
using Pelbefen.DevicesDiscovery.Domain.Entities;
using Pelbefen.Domain.Entities.Access;
using Pelbefen.Domain.Entities.Enums;
using Pelbefen.Domain.Entities.Organisation;
using Pelbefen.DevicesDiscovery.Domain.Enums;
using Microsoft.EntityFrameworkCore;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.Domain.Entities.Issue;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Access.GroupSettings;
using Pelbefen.Web.DTO.Core.Discovery.DeviceFilter;
using Pelbefen.Web.DTO.Core.Discovery.DevicesFilter;
using Pelbefen.Web.DTO.Core.GroupSystemSettings;
using Pelbefen.Web.DTO.Core.Queries;
using Pelbefen.Web.DTO.Core.Transport;
using Pelbefen.Web.DTO.Discovery.AlertEvents;
using Pelbefen.Web.DTO.Discovery.AlertEvents.Queries;
using Pelbefen.Web.DTO.Discovery.Device.Queries;
using Pelbefen.Web.DTO.Discovery.DevicesFilter;
using Pelbefen.Web.DTO.Discovery.EndpointAlertSettings;
using Pelbefen.Web.DTO.Discovery.MapDevice.Queries;
using Pelbefen.Web.DTO.Discovery.MapDevices;
using Pelbefen.Web.DTO.Discovery.MapDevices.Queries;
using Pelbefen.Web.DTO.Tariffs;
using Pelbefen.Web.DTO.Tariffs.Queries;
using Pelbefen.Utilities.Enums; 
using Pelbefen.Web.DTO.PriceRule.Queries;

namespace Pelbefen.BusinessLogic.Projects.QueryHandlers
{
    /// <summary>
    /// Lists projects as slim DTOs holding only id, name and description. When the list is asked
    /// for in the context of an issue, the caller must first pass a reader access check on that
    /// issue.
    /// </summary>
    public class GetProjectListQueryHandler : GetListQueryHandler<GetProjectListQuery, Project, ProjectDto>, IRequestHandler<GetProjectListQuery, ICommandResult>
    {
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
            // The permission check runs only when AssignedToIssueId is given. Without it the list
            // is returned with no issue access check.
            if (request.AssignedToIssueId.HasValue)
            {
                var hasPermission =
                    await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.AssignedToIssueId.Value, AccessLevel.Reader);
                // A caller without reader access on the issue gets Forbidden and no project data
                // at all.
                if (!hasPermission)
                    return new CommandResult(ResultStatus.Forbidden);
            }
            
            return new CommandResult(
                (await GetReadDAORepository()
                    .GetAllAsync(request)).Convert(x => new ProjectDto { Id = x.Id, Name = x.Name, Description = x.Description })
            );
        }
    }
}
