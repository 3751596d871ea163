/*
 * Returns one organizational structure and, when asked, attaches the ids of its related user
 * groups. The entity is read straight from the structures repository rather than through the base
 * get logic. UserGroups is filled from the relations repository only when the request's With list
 * named it.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Web.DTO.Core.OrganizationalStructure.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.OrganizationalStructure.QueryHandlers {
	/// <summary>
	/// QueryHandler for <see cref="GetOrganizationalStructureQuery"/>.
	/// Returns organizational structure item.
	/// </summary>
	public class GetOrganizationalStructureQueryHandler : GetQueryHandler<GetOrganizationalStructureQuery, Domain.Entities.Organizations.OrganizationalStructure> {
		public GetOrganizationalStructureQueryHandler(DAOContext context, IMapper mapper)
			: base(context, mapper) {
		}

		protected override IReadDAORepository<Domain.Entities.Organizations.OrganizationalStructure> GetReadDAORepository() { return _context.OrganizationalStructuresRepository; }

		public override async Task<ICommandResult> Handle(GetOrganizationalStructureQuery request, CancellationToken cancellationToken) {

			// Remove both reports whether "UserGroups" was requested and takes it out of With
			// before the request reaches the repository. A null With list yields false.
			var withUserGroups = request.With?.Remove("UserGroups") ?? false;

			var result = await _context.OrganizationalStructuresRepository.GetAsync(request.Id, request);

			// An empty result, such as an unknown id, skips the extra lookup. Only the first
			// returned item gets its user groups attached.
			if (withUserGroups && result.Data.Count > 0) {
				var os = result.Data[0];
				var userGroupIds = await _context.OrganizationalStructureRelationsRepository.GetAllUserGroupIdsForOSAsync(result.Data[0].Id);
				os.UserGroups = userGroupIds;
			}

			return new CommandResult(result);
		}

	}
}
