/*
 * Holds one edge between two diagram nodes as the nodes' GUID strings plus a label, and validation
 * requires both From and To.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Common
{
    public class DiagramConnectionVM
    {
        public DiagramConnectionVM()
        {
        }

        public DiagramConnectionVM(Guid fromId, Guid toId, string name)
        {
            From = fromId.ToString();
            To = toId.ToString();
            // For node ids a and b the Id becomes "a_b", so each ordered pair of nodes yields
            // exactly one Id.
            Id = From + "_" + To;
            Label = name;
        }

        public string Id { get; set; }

        [Required]
        public string From { get; set; }

        [Required]
        public string To { get; set; }

        public string Label { get; set; }
    }
}
