/*
 * Builds a tag from a JSON response whose payload sits under the "value" property. Both
 * constructors read the ID, name and description. Only the first also reads the category ID and
 * looks up the matching category. GetProperty throws if any expected property is missing.
 */
using Flurl;
using System.Text.Json;

namespace Pelbefen.ExternalCommunication.VMWare
{
    public class VTagValue
    {
        public string IdentificationKey { get; set; }
        public string VIdUrn { get; set; }
        public VCategoryTagValue Category { get; set; }
        public string VCategoryIdUrn { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }

        public VTagValue(string json, string vIdentificationKey, List<VCategoryTagValue> categories)
        {
            // The JsonDocument is disposed when the constructor ends. The strings taken from it
            // with GetString are independent of it.
            using var doc = JsonDocument.Parse(json);
            var root = doc.RootElement.GetProperty("value");

            IdentificationKey = vIdentificationKey;
            VIdUrn = root.GetProperty("id").GetString();
            VCategoryIdUrn = root.GetProperty("category_id").GetString();
            Name = root.GetProperty("name").GetString();
            Description = root.GetProperty("description").GetString();
            // The category is matched by URN against the list supplied by the caller, and stays
            // null when none matches.
            Category = categories.Where(c => c.VIdUrn == VCategoryIdUrn).FirstOrDefault();
        }

        public VTagValue(string json, string vIdentificationKey)
        {
            using var doc = JsonDocument.Parse(json);
            var root = doc.RootElement.GetProperty("value");

            // This form leaves Category and VCategoryIdUrn null.
            IdentificationKey = vIdentificationKey;
            VIdUrn = root.GetProperty("id").GetString();
            Name = root.GetProperty("name").GetString();
            Description = root.GetProperty("description").GetString();
        }
    }
}
