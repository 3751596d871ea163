using Newtonsoft.Json;

namespace Pelbefen.ExternalCommunication.CRU.Models.Agreements;

/// <summary>
/// Podstawowe dane na temat umowy.
/// </summary>
public record PodstawoweDane(
	[property: JsonProperty("statusUmowy")]
	string StatusUmowy,
	[property: JsonProperty("numerUmowy")]
	string NumerUmowy,
	[property: JsonProperty("brakNumeruUmowy")]
	bool BrakNumeruUmowy,
	[property: JsonProperty("dataZawarciaUmowy")]
	string DataZawarciaUmowy,
	[property: JsonProperty("dataZakonczeniaUmowy")]
	string? DataZakonczeniaUmowy
) {
}
