namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

/// <summary>
/// Params describing access to module pages menu items with implemented business logic extenisibility.
/// </summary>
public class MenuCustomActionDataAccessLevelParams: DataAccessLevelParameters
{
    /// <summary>
    /// Module whose menu custom actions are governed by this rule set.
    /// </summary>
    public MHModule Module { get; set; }
    /// <summary>
    /// When true, every rule definition is allowed regardless of the list.
    /// </summary>
    public bool AnyRuleDefinitions { get; set; } = false;
    public List<Guid> AllowedRuleDefinitions { get; set; } = [];
}
