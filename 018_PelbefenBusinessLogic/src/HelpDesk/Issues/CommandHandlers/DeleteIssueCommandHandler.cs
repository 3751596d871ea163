/*
 * Deletes an issue by its Id once the caller passes the data-permission check for that issue. The
 * removal goes through the issue repository, together with the calling user's identity Id. On
 * success, the command result carries the Id of the deleted issue.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using System.Threading;
using System.Threading.Tasks;


namespace Pelbefen.BusinessLogic.HelpDesk.Issues.CommandHandlers
{
    /// <summary>
    /// Handles the deletion of an issue by its unique identifier.
    /// </summary>
    public class DeleteIssueCommandHandler : UpdateCommandHandler<DeleteIssueCommand, Issue>
    {
        private readonly ICallingUserService _callingUserService;
        /// <summary>
        /// Used to gate the delete on the caller's access to the issue.
        /// </summary>
        private readonly DataPermissionService dataPermissionService;

        public DeleteIssueCommandHandler(DAOContext context, ICallingUserService callingUserService, IMapper mapper, DataPermissionService dataPermissionService) : base(context, mapper)
        {
            _callingUserService = callingUserService;
            this.dataPermissionService = dataPermissionService;
        }

        public override async Task<ICommandResult> Handle(DeleteIssueCommand request, CancellationToken cancellationToken)
        {
            // Called without an access level, unlike the external key query, which passes
            // AccessLevel.Read. A denied caller gets Forbidden and the issue is left untouched.
            if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.Id))
                return new CommandResult(Utilities.ResultStatus.Forbidden);

            // Hands over the caller's IdentityId along with the issue Id, so the repository
            // receives who requested the removal.
            await _context.IssueRepository.RemoveAsync(request.Id, _callingUserService.IdentityId);
            return new CommandResult(request.Id);
        }

        /// <summary>
        /// Supplies the issue repository to the base handler.
        /// </summary>
        protected override ICRUDDAORepository<Issue> GetCRUDDAORepository()
        {
            return _context.IssueRepository;
        }
    }
}
