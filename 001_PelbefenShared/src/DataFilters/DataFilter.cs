/*
 * Base for the filter types: each subclass passes its class name as Key and serializes itself to
 * JSON, and CreateFromKeyValue maps a key back to the matching subclass's FromFilter.
 */
namespace Pelbefen.Shared.DataFilters
{
    using Newtonsoft.Json;

    public abstract class DataFilter
    {
        /// <summary>
        /// Key stays out of the JSON, so the key must travel beside the value, as in
        /// CreateFromKeyValue(key, value).
        /// </summary>
        [JsonIgnore]
        public string Key { get; set; }

        protected DataFilter(string key)
        {
            Key = key;
        }

        public DataFilter() { }

        /// <summary>
        /// Subclass properties are included because SerializeObject works from the runtime type of
        /// the instance.
        /// </summary>
        public virtual string GetFormattedString() => JsonConvert.SerializeObject(this);

		/// <summary>
		/// Keys are matched against class names; an unmatched key, or a value that deserializes
		/// to null, returns null.
		/// </summary>
		public static DataFilter CreateFromKeyValue(string key, string value)
		{
            DataFilter filter = null;
			switch (key)
			{
				case nameof(CIDataFilter):
					filter = CIDataFilter.FromFilter(value);
					break;
				case nameof(AssetDataFilter):
					filter = AssetDataFilter.FromFilter(value);
					break;
				case nameof(DocumentTypeDataFilter):
					filter = DocumentTypeDataFilter.FromFilter(value);
					break;
				case nameof(IssueDataFilter):
					filter = IssueDataFilter.FromFilter(value);
					break;
				case nameof(AuditLogonFilter):
					filter = AuditLogonFilter.FromFilter(value);
					break;
			}

            if (filter != null)
                filter.Key = key;

            return filter;
		}
    }
}
