/*
 * Updates the name and description of an existing project. It loads the current record through the
 * concrete read repository, overwrites those two fields, then stages and commits the edit. Other
 * project fields keep their loaded values, because the handler changes nothing else.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Project.Commands;

namespace Pelbefen.BusinessLogic.Projects.CommandHandlers
{
    public class UpdateProjectCommandHandler:  UpdateCommandHandler<UpdateProjectCommand, Project>
    {
        private readonly ICallingUserService callingUserService;


        public UpdateProjectCommandHandler(DAOContext context, ICallingUserService callingUserService, IMapper mapper) : base(context, mapper)
        {
            this.callingUserService = callingUserService;
        }

        protected override ICRUDDAORepository<Project> GetCRUDDAORepository()
            => _context.ProjectDAORepository;

        public override async Task<ICommandResult> Handle(UpdateProjectCommand request, CancellationToken cancellationToken)
        {
           
            // The repository is cast to the concrete ReadDAORepository<Project, ProjectEF> to
            // reach its GetAsync(id, DataQuery) overload. An empty DataQuery adds no extra
            // includes or filters. The cast throws InvalidCastException if ProjectDAORepository is
            // some other implementation.
            var model = await ((Pelbefen.DataAccess.Core.Repositories.Common.ReadDAORepository<
                Pelbefen.Domain.Entities.Core.Project, Pelbefen.DataAccess.Entities.Models.ProjectEF>)_context
                .ProjectDAORepository).GetAsync(request.Id, new Pelbefen.Utilities.DataQueries.DataQuery());

            // GetAsync returns a paged result, and the single matching project is the first entry
            // in its Data collection.
            var project = model.Data.FirstOrDefault();

            // Only Name and Description come from the request. All other properties keep the
            // values that were just loaded.
            project.Name = request.Name;
            project.Description = request.Description;

            // The edit is staged here and persisted by the commit on the next line.
            await _context.ProjectDAORepository.EditAsync(project);
            await _context.CommitAsync();

            return new CommandResult(project.Id);
        }
    }
}
