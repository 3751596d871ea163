using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.Domain.Entities.Core;

/// <summary>
/// Represents a EventDefinition entity.
/// </summary>
public class EventDefinition : BaseModel
{
    /// <summary>
    /// Gets or sets the Code.
    /// </summary>
    public int Code { get; set; }
    /// <summary>
    /// Gets or sets the Name.
    /// </summary>
    public string Name { get; set; }
    /// <summary>
    /// Gets or sets the Description.
    /// </summary>
    public string Description { get; set; }
    /// <summary>
    /// Gets or sets the Module.
    /// </summary>
    public int Module { get; set; }
    /// <summary>
    /// Gets or sets the BusinessObject.
    /// </summary>
    public int? BusinessObject { get; set; }

    /// <summary>
    /// Creates a system event definition.
    /// </summary>
    public static EventDefinition CreateSystem(Guid draladexId, EventType eventCode, MHModule module, BusinessObjectType businessObject, string name, string description)
    {
        // The enum arguments are stored as their integer values, so renumbering EventType,
        // MHModule or BusinessObjectType changes which stored rows they match.
        return new EventDefinition { Id = Guid.NewGuid(), DralaDexId = draladexId, Module = (int)module, BusinessObject = (int)businessObject, Code = (int)eventCode, Name = name, Description = description };
    }



}
