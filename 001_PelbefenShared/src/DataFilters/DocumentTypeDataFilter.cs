/*
 * Carries document type and cost center ids, two attribute ids with nullable flags, a threshold
 * and an operator as a DataFilter, rebuilt from JSON by FromFilter.
 */
using System;
using System.Collections.Generic;


namespace Pelbefen.Shared.DataFilters
{
	public class DocumentTypeDataFilter : DataFilter
	{
        /// <summary>
        /// Unlike CostCenterIds, this list has no initializer, so it is null unless the JSON
        /// supplies it.
        /// </summary>
        public List<Guid> DocumentTypeIds { get; set; }

		public List<Guid> CostCenterIds { get; set; } = new List<Guid>();

		public DocumentTypeDataFilter() : base("DocumentTypeDataFilter") { }

		public Guid? LeftSubstractionAttributeId { get; set; }
		public bool? LeftSubstractionAttributeDateTimeNow { get; set; }

		public Guid? RightSubstractionAttributeId { get; set; }
		public bool? RightSubstractionAttributeDateTimeNow { get; set; }

		public int ThresholdValue { get; set; }
		public string Operator { get; set; }

		public static DocumentTypeDataFilter FromFilter(string value) => Newtonsoft.Json.JsonConvert.DeserializeObject<DocumentTypeDataFilter>(value);

    }
}
