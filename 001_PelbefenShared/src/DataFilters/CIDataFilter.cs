/*
 * Carries CI type ids and three flags as a DataFilter keyed by its class name, rebuilt from JSON
 * by FromFilter.
 */
using System;
using System.Collections.Generic;

namespace Pelbefen.Shared.DataFilters
{
	public class CIDataFilter : DataFilter
	{
		public CIDataFilter( ) : base("CIDataFilter") {
            // Starting with an empty list keeps CiTypeIds non-null when the JSON omits it.
            this.CiTypeIds = new List<Guid>();
        }

		public List<Guid> CiTypeIds { get; set; }

		public bool IsLiquidated { get; set; }
		public bool IsArchived { get; set; }
		public bool All { get; set; }

		public static CIDataFilter FromFilter(string value) =>  Newtonsoft.Json.JsonConvert.DeserializeObject<CIDataFilter>(value);

	}
}
