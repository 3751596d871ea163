/*
 * Fixes the confidentiality scope to subject data, so callers supply only the other three
 * Niejawnosc fields.
 */
namespace Pelbefen.ExternalCommunication.CRU.Models.Agreements;

/// <summary>
/// Niejawność danych przedmiotu.
/// </summary>
public record NiejawnoscPrzedmiotu : Niejawnosc {
	/// <summary>
	/// Zakres is always SC03 here, and the other arguments reach the base record unchanged.
	/// </summary>
	public NiejawnoscPrzedmiotu(
		string Podstawa,
		string OrganLubOsobaWylaczajaca,
		string Komentarz
	) : base(
		Zakres: "SC03",
		Podstawa: Podstawa,
		OrganLubOsobaWylaczajaca: OrganLubOsobaWylaczajaca,
		Komentarz: Komentarz) {
	}
}
