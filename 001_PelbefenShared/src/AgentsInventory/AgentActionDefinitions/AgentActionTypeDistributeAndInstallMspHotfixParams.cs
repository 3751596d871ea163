/*
 * MSP hotfix parameters that mirror the MSI class, except that SilentMode defaults to true here
 * while the MSI class defaults to false. Properties also starts as an empty list.
 */
using Pelbefen.Shared.AgentsInventory.AgentActionDefinitions.Common;
using System;
using System.Collections.Generic;

namespace Pelbefen.Shared.AgentsInventory.AgentActionDefinitions;

public class AgentActionTypeDistributeAndInstallMspHotfixParams : BaseAgentActionDefinitionParams {
    public override AgentActionType ActionType => AgentActionType.DistributeAndInstallMspHotfix;

    public Guid? MspFileResourceId { get; set; }

    public bool SilentMode { get; set; } = true;

    public bool NoRestart { get; set; }

    public bool VerboseLogging { get; set; }

    public List<KeyValuePair<string, string>> Properties { get; set; } = [];
}
