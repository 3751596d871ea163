/*
 * Plain data holder for one attribute shown on an asset: label, text value, tooltip, nullable
 * control type, form tab and an on-form flag.
 */
namespace Pelbefen.Web.Console.Models.CMDB.Asset;

public class AssetAttributeVM
{
    public string? Label { get; set; }
    public string? StringValue { get; set; }
    public string? ToolTip { get; set; }
    public int? AttributeControlType { get; set; }
    public Guid? FormAttributeTabId { get; set; }
    public bool ExistsOnForm { get; set; }
}
