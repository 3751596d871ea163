/*
 * Fixes the confidentiality scope to party data, so callers supply only the other three Niejawnosc
 * fields.
 */
namespace Pelbefen.ExternalCommunication.CRU.Models.Agreements;

/// <summary>
/// Niejawność danych strony.
/// </summary>
public record NiejawnoscStrony : Niejawnosc {
	/// <summary>
	/// Zakres is always SC02 here, and the other arguments pass straight through.
	/// </summary>
	public NiejawnoscStrony(
		string Podstawa,
		string OrganLubOsobaWylaczajaca,
		string Komentarz
	) : base(
		Zakres: "SC02",
		Podstawa: Podstawa,
		OrganLubOsobaWylaczajaca: OrganLubOsobaWylaczajaca,
		Komentarz: Komentarz) {
	}
}
