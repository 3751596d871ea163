/*
 * Stores one battery reading from a mobile agent. The command constructor copies level, health,
 * charging flag and temperature, gives the reading a new Id, and turns the command's Unix
 * timestamp into StateDate through UnixTimestampToDateTime. The parameterless constructor leaves
 * every value, Id included, at its default.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.AgentsInventory.MobileDeviceBatteryState.Commands;

namespace Pelbefen.Domain.Entities.AgentsInventory.Mobile;

/// <summary>
/// A battery reading reported by a mobile agent.
/// </summary>
public class MobileDeviceBatteryState : BaseModel
{
    public MobileDeviceBatteryState()
    {
    }

    public MobileDeviceBatteryState(CreateMobileDeviceBatteryStateCommand command)
    {
        Id = Guid.NewGuid();
        CurrentLevel = command.CurrentLevel;
        Health = command.Health;
        IsCharging = command.IsCharging;
        Temperature = command.Temperature;
        StateDate = ((double)command.StateDate).UnixTimestampToDateTime();
    }

    public int CurrentLevel { get; set; }
    public int Health { get; set; }
    public bool IsCharging { get; set; }
    public int Temperature { get; set; }
    public DateTime StateDate { get; set; }
}
