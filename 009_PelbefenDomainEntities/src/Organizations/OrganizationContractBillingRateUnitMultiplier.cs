/*
 * Pairs a code with a decimal multiplier, stored as its own entity.
 */
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.Organizations;

public class OrganizationContractBillingRateUnitMultiplier : BaseModel
{
    public string Code { get; set; }
    public decimal Multiplier { get; set; }
}
