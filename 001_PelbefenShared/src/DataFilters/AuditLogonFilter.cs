/*
 * Carries an operator and a filter string as a JSON-serializable DataFilter keyed
 * "AuditLogonFilter"; FromFilter rebuilds it from JSON.
 */
namespace Pelbefen.Shared.DataFilters
{
	public class AuditLogonFilter : DataFilter
	{
        public AuditLogonFilter() : base("AuditLogonFilter") { }

		public string Operator { get; set; }

		public string Filters { get; set; }

		public static AuditLogonFilter FromFilter(string value) => Newtonsoft.Json.JsonConvert.DeserializeObject<AuditLogonFilter>(value);
    }
}
