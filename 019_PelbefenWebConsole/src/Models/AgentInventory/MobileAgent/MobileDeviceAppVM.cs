/*
 * Flat view model for one installed mobile app, copied field by field from its DTO; the
 * parameterless constructor leaves every reference field null and both flags false.
 */
using Pelbefen.Web.DTO.AgentsInventory;

namespace Pelbefen.Web.Console.Models.AgentInventory.MobileAgent;

public class MobileDeviceAppVM
{
    public Guid? Id { get; set; }
    public Guid? IconId { get; set; }
    public string? Name { get; set; }
    public string? PackageName { get; set; }
    public string? Version { get; set; }
    public bool IsSystem { get; set; }
    public bool IsEnabled { get; set; }

    public MobileDeviceAppVM()
    {
    }
    public MobileDeviceAppVM(MobileDeviceAppDto deviceApp)
    {
        this.Id = deviceApp.Id;
        this.IconId = deviceApp.IconId;
        this.Name = deviceApp.Name;
        this.PackageName = deviceApp.PackageName;
        this.Version = deviceApp.Version;
        this.IsSystem = deviceApp.IsSystem;
        this.IsEnabled = deviceApp.IsEnabled;
    }
}
