/*
 * Cost center selection model for the "Organizations/SelectOrganizationChildCostCenterView"
 * partial, adding an OrganizationId to the base selection.
 */
using Pelbefen.Web.Console.Models.Core.CostCenter;

namespace Pelbefen.Web.Console.Models.Core.Organization
{
    public class SelectOrganizationChildCostCenterVM : SelectCostCenterVM
    {
        public Guid OrganizationId { get; set; }
        public SelectOrganizationChildCostCenterVM() : base("Organizations/SelectOrganizationChildCostCenterView")
        {
        }
    }
}
