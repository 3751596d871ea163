using Newtonsoft.Json;

namespace Pelbefen.ExternalCommunication.CRU.Models.Agreements;

/// <summary>
/// Okres obowiązywania umowy najmu, podnajmu, dzierżawy lub poddzierżawy.
/// </summary>
public record OkresObowiazywania(
	[property: JsonProperty("umowaNaCzasNieoznaczony")]
	bool UmowaNaCzasNieoznaczony,
	[property: JsonProperty("okresLiczba")]
	int? OkresLiczba,
	[property: JsonProperty("okresJednostka")]
	string? OkresJednostka,
	[property: JsonProperty("okresOd")]
	string? OkresOd,
	[property: JsonProperty("okresDo")]
	string? OkresDo
) {
}
