/*
 * Abstract base for saved UI view settings, keyed by a name kept outside the JSON.
 * GetFormattedString serializes the object, and CreateFromKeyValue turns a key and JSON value back
 * into the matching subclass.
 */
using Newtonsoft.Json;
namespace Pelbefen.Shared.DataFilters
{
    public abstract class UIViewConfiguration
    {
        public UIViewConfiguration()
        {

        }
        protected UIViewConfiguration(string key)
        {
            Key = key;
        }
        /// <summary>
        /// JsonIgnore keeps Key out of the JSON both ways, which is why CreateFromKeyValue sets it
        /// after deserializing.
        /// </summary>
        [JsonIgnore]
        public string Key { get; set; }

        public virtual string GetFormattedString()
        {
            return JsonConvert.SerializeObject(this);
        }

        /// <summary>
        /// Only the KanbanUIViewConfiguration key is recognised, and any other key returns null.
        /// For example, that key with {"VisibleColumnNames":["Open"]} yields a Kanban configuration
        /// holding that list, with Key set.
        /// </summary>
        public static UIViewConfiguration CreateFromKeyValue(string key, string value)
        {
            UIViewConfiguration returnObject = null;

            if (key == nameof(KanbanUIViewConfiguration))
            {
                returnObject = KanbanUIViewConfiguration.FromString(value);
            }

            if (returnObject != null)
            {
                returnObject.Key = key;
            }

            return returnObject;
        }
    }

}
