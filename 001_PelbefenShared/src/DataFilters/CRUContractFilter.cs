/*
 * Carries an operator and a filter string as a DataFilter keyed "CRUContractFilter"; FromFilter
 * rebuilds an instance from JSON.
 */
namespace Pelbefen.Shared.DataFilters
{
	public class CRUContractFilter : DataFilter
	{
        public CRUContractFilter() : base("CRUContractFilter") { }

		public string Operator { get; set; }

		public string Filters { get; set; }

		public static CRUContractFilter FromFilter(string value) => Newtonsoft.Json.JsonConvert.DeserializeObject<CRUContractFilter>(value);

    }
}
