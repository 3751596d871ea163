/*
 * Updates a unit multiplier through the shared update handler base. This class only tells the base
 * which repository to read and write.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Core.OrganizationContractBillingRateUnitMultiplier.Commands;

namespace Pelbefen.BusinessLogic.Core.OrganizationContractBillingRate.Commands;

public class UpdateOrganizationContractBillingRateUnitMultiplierCommandHandler : UpdateCommandHandler<UpdateOrganizationContractBillingRateUnitMultiplierCommand,
																										Domain.Entities.Organizations.OrganizationContractBillingRateUnitMultiplier>
{
	public UpdateOrganizationContractBillingRateUnitMultiplierCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
	{}

	/// <summary>
	/// This is the same repository the create handler writes to, so create and update act on the
	/// same records.
	/// </summary>
	protected override ICRUDDAORepository<Domain.Entities.Organizations.OrganizationContractBillingRateUnitMultiplier> GetCRUDDAORepository()
	{
		return _context.OrganizationContractBillingRateUnitMultiplierRepository;
	}
}
