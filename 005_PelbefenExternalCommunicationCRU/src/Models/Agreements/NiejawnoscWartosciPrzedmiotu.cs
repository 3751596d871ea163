using Newtonsoft.Json;

namespace Pelbefen.ExternalCommunication.CRU.Models.Agreements;

/// <summary>
/// Niejawność wartości przedmiotu.
/// </summary>
public record NiejawnoscWartosciPrzedmiotu(
	[property: JsonProperty("podstawa")]
	string Podstawa,
	[property: JsonProperty("organLubOsobaWylaczajaca")]
	string OrganLubOsobaWylaczajaca,
	[property: JsonProperty("komentarz")]
	string Komentarz
) : Niejawnosc(
	Zakres: "SC04",
	Podstawa: Podstawa,
	OrganLubOsobaWylaczajaca: OrganLubOsobaWylaczajaca,
	Komentarz: Komentarz) {
}
