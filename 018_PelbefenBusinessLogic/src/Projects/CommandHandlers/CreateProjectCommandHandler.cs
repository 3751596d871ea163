/*
 * Creates one project record from a command's name and description, commits it, and returns the
 * generated id. The handler builds the Project object itself rather than mapping it from the
 * command. It stamps the record with the DralaDexId held by the shared DAOContext, so the new
 * project belongs to whatever scope that context carries for the current request.
 */
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Project.Commands;

namespace Pelbefen.BusinessLogic.Projects.CommandHandlers
{
    /// <summary>
    /// Creates a project under the current context's DralaDexId and returns the new id.
    /// </summary>
    public class CreateProjectCommandHandler : CreateCommandHandler<CreateProjectCommand, Project>
    {
        private readonly ICallingUserService callingUserService;
        private readonly TranslationService translationService;

        public CreateProjectCommandHandler(DAOContext context, ICallingUserService callingUserService, IMapper mapper, TranslationService translationService) : base(context, mapper)
        {
            this.callingUserService = callingUserService;
            this.translationService = translationService;
        }

        /// <summary>
        /// Repository the CreateCommandHandler base uses. Handle also writes to the same
        /// ProjectDAORepository directly.
        /// </summary>
        protected override ICRUDDAORepository<Project> GetCRUDDAORepository()
            => _context.ProjectDAORepository;

        public override async Task<ICommandResult> Handle(CreateProjectCommand request, CancellationToken cancellationToken)
        {
           
            // The id is generated here rather than by the store, so it is already known before the
            // commit and can be returned. DralaDexId is taken from the context, never from the
            // request.
            var dao = new Project() { Id = System.Guid.NewGuid(), DralaDexId = _context.DralaDexId,  Name = request.Name, Description = request.Description };
            // Only stages the new record in the context; nothing is persisted until the commit
            // below.
            await _context.ProjectDAORepository.AddAsync(dao);

            // A single commit writes the staged project. If it fails, the exception propagates and
            // no id is returned.
            await _context.CommitAsync();

            // The client gets back the Guid created above.
            return new CommandResult(dao.Id);
        }
    }
}
