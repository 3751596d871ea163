/*
 * Links one existing contract billing rate to several organizations, but only if the caller has
 * read access to each of them. All permission checks run before any write. The first organization
 * that fails its check ends the call with Forbidden, and nothing is written. Otherwise the
 * relation service adds the rate-to-organization relations, and the context is committed once.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.CMDB.OrganizationContractBillingRate.Commands;

namespace Pelbefen.BusinessLogic.Core.OrganizationContractBillingRate.Commands;

public class AssignContractBillingRateCommandHandler : CreateCommandHandler<AssignContractBillingRateCommand, Domain.Entities.Organizations.OrganizationContractBillingRate>
{
	private readonly DataPermissionService dataPermissionService;

	public AssignContractBillingRateCommandHandler(DAOContext context, IMapper mapper,
	DataPermissionService dataPermissionService) :
		base(context, mapper)
	{
		this.dataPermissionService = dataPermissionService;
	}

	protected override ICRUDDAORepository<Domain.Entities.Organizations.OrganizationContractBillingRate> GetCRUDDAORepository()
	{
		return _context.OrganizationContractBillingRateRepository;
	}

	public override async Task<ICommandResult> Handle(AssignContractBillingRateCommand request, CancellationToken cancellationToken)
	{
		// The result carries the billing rate id, not any organization id, and goes back unchanged
		// on success.
		var result = new CommandResult(request.OrganizationContractBillingRateId);

		foreach (var orgId in request.OrganizationIds)
		{
			// Returning at the first denied organization means a list that mixes allowed and
			// denied ids creates no relations at all.
			if (await dataPermissionService.IsAccessibleAsync(Shared.Common.BusinessObjectType.Organization, orgId, Shared.Common.AccessLevel.Read) == false)
				return new CommandResult(Utilities.ResultStatus.Forbidden);
		}

		var orgService = new OrganizationRelationService(_context);
		await orgService.AddOrganizationContractBillingRateRelations(request.OrganizationIds, request.OrganizationContractBillingRateId);
		// A single commit comes after all relations have been added through the shared context.
		await _context.CommitAsync();

		return result;
	}
}
