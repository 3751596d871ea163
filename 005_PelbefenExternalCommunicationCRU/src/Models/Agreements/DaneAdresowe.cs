using Newtonsoft.Json;

namespace Pelbefen.ExternalCommunication.CRU.Models.Agreements;

/// <summary>
/// Dane adresowe adresu używanego w danych treści.
/// </summary>
public record DaneAdresowe(
	[property: JsonProperty("ulica")]
	string Ulica,
	[property: JsonProperty("numerNieruchomosci")]
	string NumerNieruchomosci,
	[property: JsonProperty("numerLokalu")]
	string NumerLokalu,
	[property: JsonProperty("wojewodztwo")]
	string Wojewodztwo,
	[property: JsonProperty("powiat")]
	string Powiat,
	[property: JsonProperty("gminaMiastoDzielnica")]
	string GminaMiastoDzielnica,
	[property: JsonProperty("miejscowosc")]
	string Miejscowosc,
	[property: JsonProperty("kodPocztowy")]
	string KodPocztowy
) {
}
