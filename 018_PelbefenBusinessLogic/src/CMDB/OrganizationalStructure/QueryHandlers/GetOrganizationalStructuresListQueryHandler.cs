/*
 * Lists organizational structures filtered by organization, by parent, or not at all, and can flag
 * which ones have configuration overrides. The filter follows a fixed priority: OrganizationId
 * wins over ParentId, and with neither the base repository returns everything. When
 * HasConfigurationOverrides is requested, one lookup fetches the overridden ids for all returned
 * structures. Each entity is then mapped to OrganizationalStructureDto with the flag set.
 * Otherwise the data-access result is wrapped as it is.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Web.DTO.Core.OrganizationalStructure;
using Pelbefen.Web.DTO.Core.OrganizationalStructure.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.OrganizationalStructure.QueryHandlers {
	/// <summary>
	/// QueryHandler for <see cref="GetOrganizationalStructuresListQuery"/>.
	/// Returns organizational structure list.
	/// </summary>
	public class GetOrganizationalStructuresListQueryHandler : GetListQueryHandler<GetOrganizationalStructuresListQuery, Domain.Entities.Organizations.OrganizationalStructure> {
		public GetOrganizationalStructuresListQueryHandler(DAOContext context, IMapper mapper)
			: base(context, mapper) {
		}

		protected override IReadDAORepository<Domain.Entities.Organizations.OrganizationalStructure> GetReadDAORepository() { return _context.OrganizationalStructuresRepository; }

		/// <summary>
		/// Handles get organizational structure list query
		/// </summary>
		/// <param name="request">Request to get list</param>
		/// <param name="cancellationToken">The cancellation token</param>
		/// <returns>List of requested items</returns>
		public override async Task<ICommandResult> Handle(GetOrganizationalStructuresListQuery request, CancellationToken cancellationToken) {
			// Removing the flag from With both detects the request and keeps the flag out of the
			// request passed to the repositories. A null With means false.
			var withHasConfigurationOverrides = request.With?.Remove("HasConfigurationOverrides") ?? false;
			List<Guid> overriddenStructureIds;

			DataAccess.Core.Helpers.DataAccessResult<Domain.Entities.Organizations.OrganizationalStructure> result;
			// If a request sets both OrganizationId and ParentId, only the organization filter
			// applies and ParentId is ignored.
			if (request.OrganizationId.HasValue) {
				result = await _context.OrganizationalStructuresRepository
					.GetAllForOrganizationAsync(request.OrganizationId.Value, request);
			} else if (request.ParentId.HasValue) {
				result = await _context.OrganizationalStructuresRepository
					.GetAllByParentId(request.ParentId.Value, request);
			} else {
				result = await GetReadDAORepository()
					.GetAllAsync(request);
			}

			if (withHasConfigurationOverrides) {
				var structureIds = result.Data.ConvertAll(x => x.Id);
				// A single call covers every returned id, which avoids one query per structure.
				overriddenStructureIds = await _context.ConfigurationOverrides.FindOrganizationalStructureIds(structureIds);

				return new CommandResult(result.Convert(x => {
					var dto = mapper.Map<OrganizationalStructureDto>(x);
					// Any scans the whole id list for each item, so the cost grows with the number
					// of items times the number of overridden ids. Structures missing from the
					// list get false.
					dto.HasConfigurationOverrides = overriddenStructureIds.Any(id => id == x.Id);
					return dto;
				}));
			}

			return new CommandResult(result);
		}
	}
}
