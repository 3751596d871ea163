/*
 * A plain data holder for one change entry: its description text and its type.
 */
namespace Pelbefen.Releases
{
    public class PelbefenChange
    {
        public string ChangeType { get; set; }
        public string Description { get; set; }

        public PelbefenChange(string description)
        {
            this.Description = description;
        }
    }
}
