/*
 * Deletes a form definition by Id. Handle passes the command's Id, together with the calling
 * user's IdentityId, to the form definition repository's RemoveAsync and echoes the same Id back
 * in the result.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueFormDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueFormDefinition.CommandHandlers
{
    public class RemoveIssueFormDefinitionCommandHandler : DeleteCommandHandler<RemoveIssueFormDefinitionCommand, Domain.Entities.Forms.FormDefinition>
    {
        /// <summary>
        /// Supplies the identity of the user asking for the removal; it is handed to the repository
        /// alongside the Id.
        /// </summary>
        private readonly ICallingUserService callingUserService;

        public RemoveIssueFormDefinitionCommandHandler(DAOContext context, IMapper mapper, ICallingUserService callingUserService) : base(context, mapper)
        {
            this.callingUserService = callingUserService;
        }
        protected override ICRUDDAORepository<Domain.Entities.Forms.FormDefinition> GetCRUDDAORepository()
        {
            return _context.FormDefinitionRepository;
        }

        public override async Task<ICommandResult> Handle(RemoveIssueFormDefinitionCommand request, CancellationToken cancellationToken)
        {
            // The returned result echoes the requested Id rather than anything read back from the
            // repository.
            await _context.FormDefinitionRepository.RemoveAsync(request.Id, callingUserService.IdentityId);
            return new CommandResult(request.Id);
        }
    }
}
