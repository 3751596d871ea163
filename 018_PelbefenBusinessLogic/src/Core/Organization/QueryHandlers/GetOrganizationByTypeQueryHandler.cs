/*
 * Returns the first organization matching a system code, limited to the organizations the current
 * user may see. The access level is read from UserConditionalGroupService first and is passed to
 * the repository together with the request itself. Only the first match is mapped to
 * OrganizationDto and returned as a one-item DataAccessResult.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Organization;
using Pelbefen.Web.DTO.Core.Organization.Queries;

namespace Pelbefen.BusinessLogic.Core.Organization.QueryHandlers
{
    public class GetOrganizationByTypeQueryHandler : IRequestHandler<GetOrganizationByTypeQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly IMapper mapper;
        private readonly UserConditionalGroupService conditionalGroupService;

        public GetOrganizationByTypeQueryHandler(DAOContext context, IMapper mapper, UserConditionalGroupService conditionalGroupService)
        {
            this.context = context;
            this.mapper = mapper;
            this.conditionalGroupService = conditionalGroupService;
        }

        public async Task<ICommandResult> Handle(GetOrganizationByTypeQuery request, CancellationToken cancellationToken)
        {
            var dataAccessLevel = await conditionalGroupService.GetOrganizationDataAccessLevel();
            // Any further matches are dropped, and when nothing matches, entity is null and that
            // null goes to the mapper.
            Domain.Entities.Organizations.Organization? entity = (await context.OrganizationsRepository.GetAllByTypeCodeAsync(request, request.SystemCode, dataAccessLevel)).Data.FirstOrDefault();
            OrganizationDto dto = mapper.Map<OrganizationDto>(entity);
            // The list always holds exactly one element, even when the mapped dto is null, so a
            // caller cannot detect "not found" by an empty list.
            return new CommandResult(new
                 DataAccessResult<OrganizationDto>(
                    new List<OrganizationDto>() { dto }
                ));
        }
    }
}
