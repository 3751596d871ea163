using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.AgentsInventory;

/// <summary>
/// A position reported by a mobile device.
/// </summary>
public class MobileDeviceLocationDto : BaseDto
{
    public Guid Id { get; set; }

    public double Latitude { get; set; }

    public double Longitude { get; set; }

    public string City { get; set; }

    public DateTime CreatedDate { get; set; }
}
