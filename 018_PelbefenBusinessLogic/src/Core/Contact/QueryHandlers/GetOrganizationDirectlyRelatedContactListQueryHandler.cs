/*
 * Lists the contacts directly related to one organization, filtered by the caller's contact access
 * levels. It fetches those levels first, then passes them with the organization id and the request
 * to a single repository query. That result is returned without dictionary resolution or DTO
 * conversion.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Contact;
using Pelbefen.Web.DTO.Core.Contact.Queries;

namespace Pelbefen.BusinessLogic.Core.Contact.QueryHandlers
{
    public class GetOrganizationDirectlyRelatedContactListQueryHandler : GetListQueryHandler<GetOrganizationDirectlyRelatedContactListQuery, Domain.Entities.Core.Contact>
    {
        private readonly UserConditionalGroupService conditionalGroupService;
        private readonly DataPermissionService dataPermissionService;

        public GetOrganizationDirectlyRelatedContactListQueryHandler(DAOContext context, IMapper mapper, 
            UserConditionalGroupService conditionalGroupService, DataPermissionService dataPermissionService)
            : base(context, mapper)
        {
            this.conditionalGroupService = conditionalGroupService;
            this.dataPermissionService = dataPermissionService;
        }
        protected override IReadDAORepository<Domain.Entities.Core.Contact> GetReadDAORepository()
        {
            return _context.ContactRepository;
        }

        /// <summary>
        /// The request's OrganizationId is passed on as given, and access filtering rests on the
        /// contact access levels.
        /// </summary>
        public override async Task<ICommandResult> Handle(GetOrganizationDirectlyRelatedContactListQuery request, CancellationToken cancellationToken)
        {
            // Get assigned access levels
            var accessLevels = await this.conditionalGroupService.GetContactDataAccessLevel();

            // Get List of Contacts
            return new CommandResult(
                await _context.ContactRepository.GetAllForOrganizationDirectlyRelated(request.OrganizationId, request, accessLevels)
            );
        }
    }
}
