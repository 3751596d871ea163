using Newtonsoft.Json;

namespace Pelbefen.ExternalCommunication.CRU.Models.Agreements;

/// <summary>
/// Niejawność danych przedmiotu, wartości przedmiotu lub strony.
/// </summary>
public record Niejawnosc(
	[property: JsonProperty("zakres")]
	string Zakres,
	[property: JsonProperty("podstawa")]
	string Podstawa,
	[property: JsonProperty("organLubOsobaWylaczajaca")]
	string OrganLubOsobaWylaczajaca,
	[property: JsonProperty("komentarz")]
	string Komentarz
);
