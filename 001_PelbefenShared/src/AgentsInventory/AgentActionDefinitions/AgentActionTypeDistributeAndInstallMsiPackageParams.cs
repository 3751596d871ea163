/*
 * MSI install parameters: the package resource id, three installer switches as booleans and extra
 * name/value properties. Properties starts empty, so callers can append without a null check.
 */
using Pelbefen.Shared.AgentsInventory.AgentActionDefinitions.Common;
using System;
using System.Collections.Generic;

namespace Pelbefen.Shared.AgentsInventory.AgentActionDefinitions;

public class AgentActionTypeDistributeAndInstallMsiPackageParams : BaseAgentActionDefinitionParams {
    public override AgentActionType ActionType => AgentActionType.DistributeAndInstallMsiPackage;

    public Guid? MsiFileResourceId { get; set; }

    public bool SilentMode { get; set; }

    public bool NoRestart { get; set; }

    public bool VerboseLogging { get; set; }

    public List<KeyValuePair<string, string>> Properties { get; set; } = [];
}
