/*
 * Lists contract billing kinds. Values 1 and 2 are not used by any member.
 */
namespace Pelbefen.Shared.Organization
{
    public enum OrganizationContractBillingKind
    {
        Subscription = 0,
        Hourly = 3,
        UnitBased = 4
    }
}
