/*
 * Creates one unit multiplier by copying the command's id, code and multiplier onto a new entity,
 * adding it through the multiplier repository and committing. The id comes from the caller, so it
 * must already be set on the command. The returned result echoes that same id and not one produced
 * here.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.OrganizationContractBillingRateUnitMultiplier.Commands;

namespace Pelbefen.BusinessLogic.Core.OrganizationContractBillingRate.Commands;

public class CreateOrganizationContractBillingRateUnitMultiplierCommandHandler : CreateCommandHandler<CreateOrganizationContractBillingRateUnitMultiplierCommand,
																										Domain.Entities.Organizations.OrganizationContractBillingRateUnitMultiplier>
{
	private readonly DataPermissionService dataPermissionService;

	public CreateOrganizationContractBillingRateUnitMultiplierCommandHandler(DAOContext context, IMapper mapper,
	DataPermissionService dataPermissionService) :
		base(context, mapper)
	{
		this.dataPermissionService = dataPermissionService;
	}

	protected override ICRUDDAORepository<Domain.Entities.Organizations.OrganizationContractBillingRateUnitMultiplier> GetCRUDDAORepository()
	{
		return _context.OrganizationContractBillingRateUnitMultiplierRepository;
	}

	public override async Task<ICommandResult> Handle(CreateOrganizationContractBillingRateUnitMultiplierCommand request, CancellationToken cancellationToken)
	{
		var result = new CommandResult(request.Id);

		// Only these three fields are set on the new entity. The mapper passed to the base class
		// plays no part in this step.
		var unitMultiplier = new Domain.Entities.Organizations.OrganizationContractBillingRateUnitMultiplier()
		{
			Id = request.Id,
			Code = request.Code,
			Multiplier = request.Multiplier	
		};
		await GetCRUDDAORepository().AddAsync(unitMultiplier);
		// The commit comes after AddAsync, so the new row is saved before the id is returned.
		await _context.CommitAsync();

		return result;
	}
}
