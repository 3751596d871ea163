/*
 * Deletes an issue through the shared base delete flow, but first returns Forbidden when the
 * caller lacks read access to the issue with the requested id. The base class gets the issue
 * repository from GetCRUDDAORepository.
 */
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.CommandHandlers
{
    public class RemoveIssueCommandHandler : DeleteCommandHandler<RemoveIssueCommand, Issue>
    {
        private readonly DataPermissionService dataPermissionService;
        public RemoveIssueCommandHandler(DAOContext context, IMapper mapper, DataPermissionService dataPermissionService) : base(context, mapper)
        {
            this.dataPermissionService = dataPermissionService;
        }
        protected override ICRUDDAORepository<Issue> GetCRUDDAORepository()
        {
            return _context.IssueRepository;
        }
        public override async Task<ICommandResult> Handle(RemoveIssueCommand request, CancellationToken cancellationToken)
        {
            // The access check runs before base.Handle, so a forbidden caller never reaches the
            // load or delete.
            if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.Id, AccessLevel.Read))
            {
                return new CommandResult(Utilities.ResultStatus.Forbidden);
            }
            return await base.Handle(request, cancellationToken);
        }
    }
}
