/*
 * Clears the values of one custom attribute on an issue after a read-access check on the issue. It
 * reuses the generic delete handler with the issue repository but overrides Handle. The work is
 * delegated to a single repository call that also receives the caller's identity id.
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
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.CommandHandlers
{
    public class RemoveCustomIssueAttributeValuesCommandHandler : DeleteCommandHandler<RemoveCustomIssueAttributeValuesCommand, Issue>
    {
        private readonly ICallingUserService callingUserService;
        private readonly DataPermissionService dataPermissionService;

        public RemoveCustomIssueAttributeValuesCommandHandler(DAOContext context, IMapper mapper, ICallingUserService callingUserService, DataPermissionService dataPermissionService) : base(context, mapper)
        {
            this.callingUserService = callingUserService;
            this.dataPermissionService = dataPermissionService;
        }

        protected override ICRUDDAORepository<Issue> GetCRUDDAORepository()
        {
            return _context.IssueRepository;
        }

        public override async Task<ICommandResult> Handle(RemoveCustomIssueAttributeValuesCommand request, CancellationToken cancellationToken)
        {
            // Access is checked by business object type and id without loading the issue.
            if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.IssueId, AccessLevel.Read))
                return new CommandResult(ResultStatus.Forbidden);

            // The caller's identity id is passed along with the issue and attribute ids into the
            // repository's removal.
            await _context.IssueRepository.RemoveCustomAttributeValues(request.IssueId, request.AttributeId, callingUserService.IdentityId);

            // Success returns a result carrying the issue id.
            return new CommandResult(request.IssueId);
        }
    }
}
