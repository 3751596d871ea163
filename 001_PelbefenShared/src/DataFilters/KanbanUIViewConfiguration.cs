/*
 * Kanban view settings listing visible column names. VisibleColumnNames has no initializer, so it
 * stays null when the JSON that FromString reads omits it.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
namespace Pelbefen.Shared.DataFilters
{
    public class KanbanUIViewConfiguration : UIViewConfiguration
    {
        public List<string> VisibleColumnNames { get; set; }

        public static KanbanUIViewConfiguration FromString(string value)
        {
            return JsonConvert.DeserializeObject<KanbanUIViewConfiguration>(value);
        }
    }
}
