/*
 * Lists organization types filtered by the current user's access level. The access level comes
 * from an injected UserConditionalGroupService and is fetched again on each call. It is then
 * passed to one of two repository methods, depending on whether the query carries a system code.
 * The repository result is wrapped directly in a CommandResult.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.OrganizationType.Queries;
using Pelbefen.BusinessLogic.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.OrganizationType.QueryHandlers
{
    /// <summary>
    /// Obsługuje zapytanie pobrania listy typów organizacji.
    /// </summary>
    public class GetOrganizationTypesListQueryHandler : GetListQueryHandler<GetOrganizationTypesListQuery, Pelbefen.Domain.Entities.Organizations.OrganizationType>, IRequestHandler<GetOrganizationTypesListQuery, ICommandResult>
    {
        /// <summary>
        /// This service supplies the access level that is passed to the repository on every list
        /// request.
        /// </summary>
        private readonly UserConditionalGroupService conditionalGroupService;

        public GetOrganizationTypesListQueryHandler(
            DAOContext context,
            IMapper mapper,
            UserConditionalGroupService conditionalGroupService)
            : base(context, mapper)
        {
            this.conditionalGroupService = conditionalGroupService;
        }

        protected override IReadDAORepository<Pelbefen.Domain.Entities.Organizations.OrganizationType> GetReadDAORepository()
        {
            return _context.OrganizationTypesRepository;
        }

        public override async Task<ICommandResult> Handle(GetOrganizationTypesListQuery request, CancellationToken cancellationToken)
        {
            // The access level is fetched before the branch so that both paths receive the same
            // access level.
            var orgTypeDataAccessLevel = await conditionalGroupService.GetOrganizationTypeDataAccessLevel();

            // Both branches assign this before it is used.
            Pelbefen.DataAccess.Core.Helpers.DataAccessResult<Pelbefen.Domain.Entities.Organizations.OrganizationType> data = null;
            // SystemCode is nullable. A value selects GetAllWithSystemCode with the unwrapped
            // code; otherwise GetAllAsync runs with the request and the access level given as a
            // named argument.
            if (request.SystemCode != null)
            {
               data = await _context.OrganizationTypesRepository.GetAllWithSystemCode(request.SystemCode.Value, orgTypeDataAccessLevel, request);
            }
            else
            {
                data = await _context.OrganizationTypesRepository.GetAllAsync(request, accessLevelParams: orgTypeDataAccessLevel);
            }

            return new CommandResult(data);
        }
    }
}
