using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Issue;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.PriceRule;
using Pelbefen.Web.DTO.PriceRule.Commands;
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

namespace Pelbefen.BusinessLogic.Projects.QueryHandlers
{
    /// <summary>
    /// Lists projects for inline selection. The request and its ProjectIds are passed to the
    /// repository list method, and its result is returned without mapping.
    /// </summary>
    public class GetProjectListInlineListQueryHandler : GetListQueryHandler<GetProjectListInlineListQuery, Project>, IRequestHandler<GetProjectListInlineListQuery, ICommandResult>
    {

        public GetProjectListInlineListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override Pelbefen.DataAccess.Core.Repositories.Common.IReadDAORepository<Project> GetReadDAORepository()
            => isr.ProjectDAORepository;

        public override async Task<ICommandResult> Handle(GetProjectListInlineListQuery request, CancellationToken cancellationToken)
        {
            
            // ProjectIds goes to the repository alongside the query, so any restriction to those
            // ids happens there, not in this handler.
            return new CommandResult(
                 (await isr
                     .ProjectDAORepository
                     .GetAllForListAsync(request,  request.ProjectIds))
             );
        }
    }
}
