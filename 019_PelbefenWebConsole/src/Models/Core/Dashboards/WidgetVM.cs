/*
 * Carries a widget definition with its data as a JSON string. GetData deserializes that string
 * anew on each call.
 */
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Core.WidgetDefinition;

namespace Pelbefen.Web.Console.Models.Core.Dashboards
{
    public class WidgetVM
    {
        public WidgetDefinitionVM Definition { get; set; }
        public string DataSerialized { get; set; }
        public bool Editable { get; set; }

        public T GetData<T>() => JsonConvert.DeserializeObject<T>(DataSerialized);
    }
}
