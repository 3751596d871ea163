/*
 * Carries the asset filter criteria as a JSON-serializable DataFilter keyed by its class name.
 * FromFilter rebuilds an instance from JSON, and DataFilter.CreateFromKeyValue routes the
 * "AssetDataFilter" key here.
 */
using System;
using System.Collections.Generic;


namespace Pelbefen.Shared.DataFilters
{
	public class AssetDataFilter : DataFilter
	{
        public List<Guid> AssetTypeIds { get; set; } = new List<Guid>();
        public List<Guid> AssetStateIds { get; set; }= new List<Guid>();

		public AssetDataFilter() : base("AssetDataFilter") { }

		public bool IsLiquidated { get; set; }
		public bool IsArchived { get; set; }
		public bool All { get; set; }

		public Guid? LeftSubstractionAttributeId { get; set; }
		public bool? LeftSubstractionAttributeDateTimeNow { get; set; }

		public Guid? RightSubstractionAttributeId { get; set; }
		public bool? RightSubstractionAttributeDateTimeNow { get; set; }

		public int ThresholdValue { get; set; }
		public string Operator { get; set; }

		public string Filters { get; set; }

		/// <summary>
		/// Id lists that the JSON leaves out keep their empty initial lists instead of becoming
		/// null.
		/// </summary>
		public static AssetDataFilter FromFilter(string value) => Newtonsoft.Json.JsonConvert.DeserializeObject<AssetDataFilter>(value);

    }
}
