/*
 * Updates an existing organization. It checks write access, then loads the organization with its
 * attribute values, returning Forbidden or NotFound when either step fails. The request's scalar
 * fields are copied onto the loaded entity, AttributeService validates and maps the attribute
 * values, and the entity is handed to EditAsync. SLA contract and contact links are then synced
 * through OrganizationRelationService, and a single CommitAsync call at the end saves all of it, a
 * call the early returns never reach.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Resources;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.CMDB;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Organization.Commands;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.CMDB.Organization.CommandHandlers
{
    /// <summary>
    /// Handler for updating an organization by ID.
    /// </summary>
    internal class UpdateOrganizationCommandHandler : UpdateCommandHandler<UpdateOrganizationCommand, Pelbefen.Domain.Entities.Organizations.Organization>
    {
        /// <summary>
        /// The service is set once in the constructor and used by Handle for the write-access
        /// check.
        /// </summary>
        private readonly DataPermissionService dataPermissionService;

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateOrganizationCommandHandler"/> class.
        /// </summary>
        /// <param name="context">The data access context.</param>
        /// <param name="mapper">The AutoMapper instance.</param>
        public UpdateOrganizationCommandHandler(DAOContext context, IMapper mapper, DataPermissionService dataPermissionService)
            : base(context, mapper)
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
        /// Handles the update of an organization based on the provided command.
        /// </summary>
        /// <param name="request">The command containing the data to update the organization.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A task that returns an <see cref="ICommandResult"/>.</returns>
        public override async Task<ICommandResult> Handle(UpdateOrganizationCommand request,
            CancellationToken cancellationToken)
        {
            // Permission comes first, so a caller without write access gets Forbidden without the
            // organization being loaded.
            if (!await this.dataPermissionService.IsAccessibleAsync(BusinessObjectType.Organization, request.Id, AccessLevel.Write))
                return new CommandResult(Pelbefen.Utilities.ResultStatus.Forbidden);

            var query = new DataQuery();
            // The query asks the repository to load AttributeValues with the organization, and
            // that entity is then handed to the attribute service's Validate and Map.
            var with = query.AddWith("AttributeValues");


            var model = await this.GetCRUDDAORepository().GetAsync(request.Id, with);

            // Only the first row of the result is used, and an empty result leaves null, which
            // leads to NotFound.
            var organization = model.Data.FirstOrDefault();

            if (organization == null)
                return new CommandResult(Pelbefen.Utilities.ResultStatus.NotFound);

            // Only these fields are taken from the request directly; other fields keep their
            // loaded values unless attribute mapping below changes them.
            organization!.OrganizationTypeId = request.OrganizationTypeId;
            organization.OrganizationType = new Domain.Entities.Organizations.OrganizationType { Id = request.OrganizationTypeId };
            organization.LogoFileResourceId = request.LogoFileResourceId;
            organization.Disabled = request.Disabled;
            organization.MemberEmailMask = request.MemberEmailMask;

            var attributeService = new AttributeService(_context, MHModule.Structures, BusinessObjectType.Organization);
            var validationResult = await attributeService.Validate(organization, request.AttributeValueList);

            // A non-empty message means validation failed, and the handler then returns
            // UnprocessableEntity before EditAsync or CommitAsync is reached.
            if (!string.IsNullOrEmpty(validationResult))
            {
                return new CommandResult(Utilities.ResultStatus.UnprocessableEntity, error: validationResult);
            }

            await attributeService.Map(organization, request.AttributeValueList);

            // A null Name becomes an empty string before EditAsync, and a non-null Name is
            // unchanged.
            organization.Name += string.Empty;
            await this.GetCRUDDAORepository().EditAsync(organization);

            var organizationRelationService = new OrganizationRelationService(this._context);

            // A null collection skips the sync, but an empty collection is still sent as an empty
            // ID list.
            if (organization.SLAContracts != null)
            {
                await organizationRelationService
                .UpdateSLAContracts(organization.Id, organization.SLAContracts.Select(x => x.Id).ToList());
            }


            if (organization.Contacts != null)
            {
                await organizationRelationService
                    .UpdateContacts(organization.Id, organization.Contacts.Select(x => x.Id).ToList());
            }


            // EditAsync and both relation updates are saved by this one call.
            await this._context.CommitAsync();

            return new CommandResult(organization.Id);
        }
    }
}
