/*
 * Deletes an organization by ID after first checking, through DataPermissionService, that the
 * caller has write access to that organization. If the check fails, the handler returns Forbidden
 * and never calls the inherited delete. Otherwise the request is passed unchanged to
 * DeleteCommandHandler, which does the rest.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Resources;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Organization.Commands;

namespace Pelbefen.BusinessLogic.CMDB.Organization.CommandHandlers
{
    /// <summary>
    /// Handler for deleting an organization by ID.
    /// </summary>
    internal class DeleteOrganizationCommandHandler : DeleteCommandHandler<DeleteOrganizationCommand, Domain.Entities.Organizations.Organization>
    {
        /// <summary>
        /// This permission service is supplied through the constructor, and Handle asks it for
        /// write access before every delete.
        /// </summary>
        private readonly DataPermissionService dataPermissionService;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeleteOrganizationCommandHandler"/> class.
        /// </summary>
        /// <param name="context">The data access context.</param>
        /// <param name="mapper">The AutoMapper instance.</param>
        public DeleteOrganizationCommandHandler(DAOContext context, IMapper mapper, DataPermissionService dataPermissionService) : base(context, mapper)
        {
            this.dataPermissionService = dataPermissionService;
        }

        /// <summary>
        /// Gets the CRUD DAO repository for organization entities.
        /// </summary>
        /// <returns>An instance of <see cref="ICRUDDAORepository{Organization}"/>.</returns>
        protected override ICRUDDAORepository<Domain.Entities.Organizations.Organization> GetCRUDDAORepository()
        {
            return _context.OrganizationsRepository;
        }

        /// <summary>
        /// Handles the deletion of an organization based on the provided command.
        /// </summary>
        /// <param name="request">The command containing the ID of the organization to delete.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A task that returns an <see cref="ICommandResult"/>.</returns>
        public override async Task<ICommandResult> Handle(DeleteOrganizationCommand request,
            CancellationToken cancellationToken)
        {
            // The check uses the request's own ID with AccessLevel.Write, and a false answer
            // returns Forbidden before this handler touches any data.
            if (!await this.dataPermissionService.IsAccessibleAsync(BusinessObjectType.Organization, request.Id, AccessLevel.Write))
                return new CommandResult(Pelbefen.Utilities.ResultStatus.Forbidden);

            // This line is only reached after the permission check passed, and the base handler
            // receives the same request and cancellation token.
            return await base.Handle(request, cancellationToken);
        }
    }
}
