namespace Pelbefen.Shared;

/// <summary>
/// Direction or origin of a warehouse inventory movement.
/// </summary>
public enum WarehouseInventoryMovementType
{
    Incoming = 0,
    Outgoing = 1,
    PZ = 2,
    Manual = 3,

    // Other names callers use for the same values.
    Increase = Incoming,
    Decrease = Outgoing,
}
