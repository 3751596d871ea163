namespace Pelbefen.DataAccess.Entities.Models;

/// <summary>
/// Marks an entity or property whose values are published to MQTT subscribers.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
public sealed class ExportToMqttAttribute : Attribute
{
}
