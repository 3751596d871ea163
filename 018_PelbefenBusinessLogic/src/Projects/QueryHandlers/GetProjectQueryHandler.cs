/*
 * Fetches a single project by id and returns it as a ProjectDto. The result is converted with
 * AutoMapper, and then Name and Description are copied explicitly from the entity.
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

namespace Pelbefen.BusinessLogic.Projects.QueryHandlers
{
    public class GetProjectQueryHandler : GetQueryHandler<GetProjectQuery, Project>
    {
        public GetProjectQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override Pelbefen.DataAccess.Core.Repositories.Common.IReadDAORepository<Project> GetReadDAORepository()
            => _context.ProjectDAORepository;

        /// <summary>
        /// The request is passed as both the id source and the query object, so any options it
        /// carries apply to the lookup.
        /// </summary>
        public override async Task<ICommandResult> Handle(GetProjectQuery request, CancellationToken cancellationToken)
        {
            return new CommandResult(
                (await GetReadDAORepository()
                    .GetAsync(request.Id, request))
                .Convert(x =>
                    {
                        // AutoMapper builds the DTO first. The next two lines then overwrite Name
                        // and Description with the entity's own values, so those two fields never
                        // depend on the mapping profile.
                        var dto = mapper.Map<ProjectDto>(x);
                        dto.Name = x.Name;
                        dto.Description = x.Description;
                        return dto;
                    }
                    )
            );
        }
    }
}
