/*
 * IsTerminal returns true only for TimedOut, RanCompleted and RanError. Every other queue status
 * counts as non-terminal.
 */
using System;
using System.Linq;

namespace Pelbefen.Shared.AgentsInventory;

public static class AgentTaskQueueStatusExtensions {
    public static bool IsTerminal(this AgentTaskQueueStatus state)
        => ((AgentTaskQueueStatus[])[
            AgentTaskQueueStatus.TimedOut,
            AgentTaskQueueStatus.RanCompleted,
            AgentTaskQueueStatus.RanError
            ]).Contains(state);
}
