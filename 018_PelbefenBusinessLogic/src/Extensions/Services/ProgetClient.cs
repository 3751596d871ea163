/*
 * Declares immutable records that Newtonsoft.Json fills from JSON. Each positional parameter is
 * bound to a camelCase key through JsonProperty on its generated property. ProgetData is the
 * top-level record, holding a list of ProgetDataItem and the limit, offset and total counts.
 * ProgetDataNetwork nests the cellular, ethernet and wifi records.
 */
using System.Collections.Generic;
using System.Net.Http;

using Microsoft.Extensions.Configuration;

using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.Extensions.Services {
	public record ProgetDataBattery(
	[property: JsonProperty("level")] int Level,
	[property: JsonProperty("health")] string Health
);

	/// <summary>
	/// Parameters typed object accept a JSON null, number, string or object without a type
	/// mismatch; nested objects arrive as Newtonsoft tokens.
	/// </summary>
	public record ProgetDataCellular(
		[property: JsonProperty("connectionType")] object ConnectionType,
		[property: JsonProperty("ipAddress")] object IpAddress,
		[property: JsonProperty("signalStrength")] object SignalStrength
	);

	public record ProgetDataEthernet(
		[property: JsonProperty("ipAddress")] object IpAddress
	);

	public record ProgetDataNetwork(
	[property: JsonProperty("currentConnection")] string CurrentConnection,
	[property: JsonProperty("updatedAt")] string UpdatedAt,
	[property: JsonProperty("cellular")] ProgetDataCellular Cellular,
	[property: JsonProperty("ethernet")] ProgetDataEthernet Ethernet,
	[property: JsonProperty("wifi")] ProgetDataWifi Wifi
);

	public record ProgetDataPolicy(
		[property: JsonProperty("id")] int Id,
		[property: JsonProperty("uuid")] string Uuid,
		[property: JsonProperty("name")] string Name,
		[property: JsonProperty("compatibility")] string Compatibility
	);

	/// <summary>
	/// When a key is absent, Limit, Offset and Total take the int default of 0 and Items is null.
	/// </summary>
	public record ProgetData(
		[property: JsonProperty("items")] List<ProgetDataItem> Items,
		[property: JsonProperty("limit")] int Limit,
		[property: JsonProperty("offset")] int Offset,
		[property: JsonProperty("total")] int Total
	);
	
	public record ProgetDataSimInfo(
		[property: JsonProperty("index")] int Index,
		[property: JsonProperty("imei")] string Imei,
		[property: JsonProperty("sim")] object Sim
	);

}
