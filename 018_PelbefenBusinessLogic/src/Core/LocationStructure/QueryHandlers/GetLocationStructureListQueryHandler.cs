/*
 * Lists location structures. When an organization is given, it can also mark which structures have
 * configuration overrides. The marker is requested as the "HasConfigurationOverrides" entry in
 * request.With. Queries without an organization fall back to the base class's generic list.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.LocationStructure;
using Pelbefen.Web.DTO.Core.LocationStructure.Queries;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Core.LocationStructure.QueryHandlers;

public class GetLocationStructureListQueryHandler : GetListQueryHandler<GetLocationStructureListQuery, Domain.Entities.Organizations.LocationStructure>, IRequestHandler<GetLocationStructureListQuery, ICommandResult>
{

    public GetLocationStructureListQueryHandler(DAOContext context, AutoMapper.IMapper mapper) : base(context, mapper)
    {
    }

    protected override IReadDAORepository<Domain.Entities.Organizations.LocationStructure> GetReadDAORepository()
    {
        return _context.LocationStructureRepository;
    }

    public override async Task<ICommandResult> Handle(GetLocationStructureListQuery request, CancellationToken cancellationToken)
    {
        // Remove returns true only if the entry existed, and it takes the entry out of
        // request.With before the request is passed on to the repository or the base handler. A
        // null With gives false.
        bool withHasConfigurationOverrides = request.With?.Remove("HasConfigurationOverrides") is true;
        if (request.organizationId != null)
        {
            var result = await _context.LocationStructureRepository.GetAllForOrganizationAsync(request.organizationId.Value, request);

            if (withHasConfigurationOverrides)
            {
                // Every Id on the loaded page is collected, so the override lookup is one query
                // rather than one per structure.
                var structureIds = result.Data.ConvertAll(x => x.Id);
                var overriddenStructureIds = await _context.ConfigurationOverrides.FindLocationStructureIds(structureIds);
                // For example, with page Ids 1, 2 and 3 and overrides found only for 2, only the
                // DTO for 2 gets HasConfigurationOverrides set to true.
                return new CommandResult(result.Convert(x =>
                {
                    var dto = mapper.Map<LocationStructureDto>(x);
                    dto.HasConfigurationOverrides = overriddenStructureIds.Any(id => id == x.Id);
                    return dto;
                }));
            }

            return new CommandResult(result);
        }

        // Without an organization, the With entry has already been removed, so the base list is
        // returned without override flags.
        return await base.Handle(request, cancellationToken);
    }
}
