/*
 * Returns the parent location structures linked to one organization. Handle skips the base list
 * logic and calls a dedicated repository method. The class is internal.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.LocationStructure.Queries;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Core.LocationStructure.QueryHandlers;

internal class GetParentLocationStructureRelatedToOrganizationListQueryHandler : GetListQueryHandler<GetParentLocationStructureRelatedToOrganizationListQuery, Domain.Entities.Organizations.LocationStructure>
{
    public GetParentLocationStructureRelatedToOrganizationListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override IReadDAORepository<Domain.Entities.Organizations.LocationStructure> GetReadDAORepository()
    {
        return _context.LocationStructureRepository;
    }

    public override async Task<ICommandResult> Handle(GetParentLocationStructureRelatedToOrganizationListQuery request, CancellationToken cancellationToken)
    {
        // Only OrganizationId is passed on. Any paging or filter fields the query carries are not
        // applied here.
        var result = await _context.LocationStructureRepository.GetAllParentLocationStructureRelatedToOrganizationAsync(request.OrganizationId);
        // The repository result is returned wrapped without mapping.
        return new CommandResult(result);
    }
}
