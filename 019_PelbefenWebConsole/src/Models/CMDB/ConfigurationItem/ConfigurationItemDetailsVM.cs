/*
 * Gathers what a configuration-item details page shows: the item, its CI and asset attribute
 * lists, a relation grid and, when present, virtualization details for an infrastructure element,
 * a network or a data store. IsVMWareElement and IsHyperVElement look at whichever of those three
 * objects are set and compare their integer VirtualizationSource with a VirtualizationType value.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.CMDB.Asset;
using Pelbefen.Web.Console.Models.CMDB.CIRelation;
using Pelbefen.Web.Console.Models.Virtualization;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;
using Pelbefen.Shared.Virtualization;

namespace Pelbefen.Web.Console.Models.CMDB.ConfigurationItem;

public class CIAttributeVM
{
    public string Label { get; set; }
    public string StringValue { get; set; }
    public string ToolTip { get; set; }
    /// <summary>
    /// Stored as a nullable int, not as an enum.
    /// </summary>
    public int? AttributeControlType { get; set; }
    public Guid? FormAttributeTabId { get; set; }

    public CIAttributeVM()
    { }
}

public class ConfigurationItemDetailsVM
{
    public ConfigurationItemVM ConfigurationItem { get; set; }
    public List<CIAttributeVM> ConfigurationItemAttributes { get; set; }
    public List<AssetAttributeVM> AssetAttributes { get; set; }

    public CIRelationGridVM CIRelationGrid { get; set; }

    /// <summary>
    /// Details data for virtualization infrastructure element.
    /// </summary>
    public VInfrastructureElementDetailsDataVM VInfrastructureElementDetailsData { get; set; }
    /// <summary>
    /// Details data for virtualization network element.
    /// </summary>
    public VNetworkVM VNetworkDetailsData { get; set; }
    /// <summary>
    /// Details data for virtualization data store element.
    /// </summary>
    public VDataStoreVM VDataStoreDetailsData { get; set; }

    public bool IsVMWareElement()
    {
        // A property pattern on a null object is false, so unset sections are ignored, and one
        // VMWare section is enough: if only VNetworkDetailsData is set, with that source, the
        // result is true.
        return (VInfrastructureElementDetailsData is { VirtualizationSource: (int)VirtualizationType.VMWare }
           || VNetworkDetailsData is { VirtualizationSource: (int)VirtualizationType.VMWare }
           || VDataStoreDetailsData is { VirtualizationSource: (int)VirtualizationType.VMWare });
    }
    public bool IsHyperVElement()
    {
        // Same test for HyperV; with mixed sources, both methods can return true.
        return (VInfrastructureElementDetailsData is { VirtualizationSource: (int)VirtualizationType.HyperV }
           || VNetworkDetailsData is { VirtualizationSource: (int)VirtualizationType.HyperV }
           || VDataStoreDetailsData is { VirtualizationSource: (int)VirtualizationType.HyperV });
    }
}
