/*
 * A tag with a title and a color, both stored as strings.
 */
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.Tags
{
    public class Tag : BaseModel
    {
        public string Title { get; set; }
        public string Color { get; set; }
    }
}
