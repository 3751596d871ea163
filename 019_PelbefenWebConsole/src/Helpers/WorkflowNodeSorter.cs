using Pelbefen.Web.Console.Models.HelpDesk.Workflow;

namespace Pelbefen.Web.Console.Helpers
{
    /// <summary>
    /// Orders workflow diagram nodes along their parent-to-child connections.
    /// </summary>
    public static class WorkflowNodeSorter
    {
        /// <summary>
        /// Topological order (Kahn): a node comes after every node that connects to it. Ties keep
        /// the input order; nodes left over by a cycle are appended in input order. Connections
        /// naming a node that is not in the list are ignored.
        /// </summary>
        public static List<WorkflowDiagramNodeVM> SortTopologically(List<WorkflowDiagramNodeVM> nodes, List<WorkflowDiagramConnectionVM> connections)
        {
            var index = new Dictionary<string, int>();
            for (int i = 0; i < nodes.Count; i++)
            {
                if (nodes[i].Id != null)
                    index.TryAdd(nodes[i].Id, i);
            }

            var inDegree = new int[nodes.Count];
            var children = new List<int>[nodes.Count];
            for (int i = 0; i < nodes.Count; i++)
                children[i] = new List<int>();

            foreach (var connection in connections ?? [])
            {
                if (connection.From == null || connection.To == null) continue;
                if (!index.TryGetValue(connection.From, out var from) || !index.TryGetValue(connection.To, out var to)) continue;
                children[from].Add(to);
                inDegree[to]++;
            }

            var ready = new SortedSet<int>(Enumerable.Range(0, nodes.Count).Where(i => inDegree[i] == 0));
            var placed = new bool[nodes.Count];
            var result = new List<WorkflowDiagramNodeVM>(nodes.Count);
            while (ready.Count > 0)
            {
                var current = ready.Min;
                ready.Remove(current);
                placed[current] = true;
                result.Add(nodes[current]);
                foreach (var child in children[current])
                {
                    if (--inDegree[child] == 0)
                        ready.Add(child);
                }
            }

            for (int i = 0; i < nodes.Count; i++)
            {
                if (!placed[i])
                    result.Add(nodes[i]);
            }

            return result;
        }
    }
}
