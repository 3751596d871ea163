/*
 * Holds an agent id, an ARP scan id and a vulnerabilities grid for a modal. It is built either
 * with a content view name handed to ModalContentVM or with no arguments.
 */
using Pelbefen.Web.Console.Models.AssetManagement.SoftwareScan;

namespace Pelbefen.Web.Console.Models.CMDB.Asset;

public class ApplicationVulnerabilitiesVM : ModalContentVM
{
    public Guid? AgentId { get; set; }
    public Guid? ScanARPId { get; set; }
    public ScanArpVulnerabilitiesGridVM? GridScanArpVulnerabilities { get; set; }

    public ApplicationVulnerabilitiesVM(string contentPartialViewName) : base(contentPartialViewName)
    {
    }

    /// <summary>
    /// Leaves the base class to its own parameterless construction, so no view name is set here.
    /// </summary>
    public ApplicationVulnerabilitiesVM()
    {
    }
}
