/*
 * Deletes a project by id. The project's issue relations are removed first, then the project
 * itself, and both removals are committed together. The handler returns the requested id.
 */
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Project.Commands;

namespace Pelbefen.BusinessLogic.Projects.CommandHandlers
{
    public class DeleteProjectCommandHandler: DeleteCommandHandler<DeleteProjectCommand, Project>
    {
        private readonly ICallingUserService callingUserService;

        public DeleteProjectCommandHandler(DAOContext context, ICallingUserService callingUserService, IMapper mapper) : base(context, mapper)
        {
            this.callingUserService = callingUserService;
        }

        protected override ICRUDDAORepository<Project>  GetCRUDDAORepository()
            => _context.ProjectDAORepository;

        /// <summary>
        /// The delete is done in two steps that share one unit of work. First the issue relations
        /// pointing at this project are removed. Then the project row goes, and a single commit
        /// persists both.
        /// </summary>
        public override async Task<ICommandResult> Handle(DeleteProjectCommand request, CancellationToken cancellationToken)
        { 
            // The project's relations to issues are removed before the project itself, so nothing
            // still refers to the project when its removal is staged.
            await _context.IssueRelationRepository.RemoveRelationProjectsByIdAsync(request.Id);
            
            await GetCRUDDAORepository().RemoveAsync(request.Id);
            // Both staged removals are persisted by this one commit.
            await _context.CommitAsync();
                                          
            // The id that was requested is echoed back, rather than a value read from the store.
            return new CommandResult(request.Id);
        }
    }
}
