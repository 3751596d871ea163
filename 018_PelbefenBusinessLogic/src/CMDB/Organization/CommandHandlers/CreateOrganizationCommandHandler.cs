/*
 * Creates an organization from a command. It builds a new entity with a fresh ID and the context's
 * DralaDexId, copies the scalar fields from the request, then has AttributeService validate the
 * request's attribute values and map them onto the entity. When validation fails, the handler
 * stops with UnprocessableEntity before anything is added or committed. Otherwise the entity is
 * added, its SLA contract and contact links are synced through OrganizationRelationService, and
 * one CommitAsync call saves the work before the new ID is returned.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Resources;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.CMDB;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Organization.Commands;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.BusinessLogic.Core.Services;
using Microsoft.Extensions.Localization;

namespace Pelbefen.BusinessLogic.CMDB.Organization.CommandHandlers
{
    /// <summary>
    /// Handler for creating a new organization.
    /// </summary>
    public class CreateOrganizationCommandHandler : CreateCommandHandler<CreateOrganizationCommand, Domain.Entities.Organizations.Organization>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CreateOrganizationCommandHandler"/> class.
        /// </summary>
        /// <param name="context">The data access context.</param>
        /// <param name="mapper">The AutoMapper instance.</param>
        public CreateOrganizationCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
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
        /// Handles the creation of a new organization based on the provided command.
        /// </summary>
        /// <param name="request">The command containing the data to create an organization.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>A task that returns an <see cref="ICommandResult"/>.</returns>
        public async override Task<ICommandResult> Handle(CreateOrganizationCommand request,
            CancellationToken cancellationToken)
        {
            var dao = new Domain.Entities.Organizations.Organization();

            // The ID is set here, before saving, and the relation updates below use it before
            // CommitAsync runs.
            dao.Id = Guid.NewGuid();
            dao.DralaDexId = base._context.DralaDexId;
            dao.OrganizationTypeId = request.OrganizationTypeId;
            // The type reference carries only the requested Id; no other type fields are filled in
            // here.
            dao.OrganizationType = new Domain.Entities.Organizations.OrganizationType { Id = request.OrganizationTypeId };
            dao.LogoFileResourceId = request.LogoFileResourceId;
            dao.Disabled = request.Disabled;
            dao.MemberEmailMask = request.MemberEmailMask;

            var attributeService = new AttributeService(_context, MHModule.Structures, BusinessObjectType.Organization);
            // Validate reports a problem as a non-empty string, while null or empty means the
            // attribute values passed.
            var validationResult = await attributeService.Validate(dao, request.AttributeValueList);


            if (!string.IsNullOrEmpty(validationResult))
            {
                return new CommandResult(Utilities.ResultStatus.UnprocessableEntity, error: validationResult);

            }

            // Mapping runs only after validation passed, on the same entity and attribute list.
            await attributeService.Map(dao, request.AttributeValueList);

            // Appending an empty string turns a null Name into an empty one and leaves any other
            // value as it was.
            dao.Name += string.Empty;

            await this.GetCRUDDAORepository().AddAsync(dao);

            var organizationRelationService = new OrganizationRelationService(this._context);

            // The relation sync is skipped when the collection is null, but an empty collection is
            // still passed on as an empty ID list.
            if (dao.SLAContracts != null)
            {
                await organizationRelationService
                .UpdateSLAContracts(dao.Id, dao.SLAContracts.Select(x => x.Id).ToList());
            }

            if (dao.Contacts != null)
            {
                await organizationRelationService
                    .UpdateContacts(dao.Id, dao.Contacts.Select(x => x.Id).ToList());
            }

            // The add and both relation updates are saved by this one call, which the early
            // validation return never reaches.
            await this._context.CommitAsync();

            return new CommandResult(dao.Id);
        }
    }
}
