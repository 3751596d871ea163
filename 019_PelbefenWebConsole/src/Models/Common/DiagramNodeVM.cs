/*
 * Holds one diagram node as a string id and a display name, set either directly or through the
 * two-argument constructor.
 */
namespace Pelbefen.Web.Console.Models.Common
{
    public class DiagramNodeVM
    {
        public DiagramNodeVM()
        {
        }

        public DiagramNodeVM(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; set; }
        public string Name { get; set; }
    }
}
