/*
 * Lists contract billing periods, fixed at 0 for monthly through 2 for annual.
 */
namespace Pelbefen.Shared.Organization
{
    public enum OrganizationContractBillingPeriod
    {
        Monthly = 0,
        Quarterly = 1,
        Annual = 2
    }
}
