/*
 * Defines the SU02 StronaUmowy variant, which holds Imie and Nazwisko but no Regon, Nip or
 * DaneAdresowe.
 */
using Pelbefen.ExternalCommunication.CRU.Models.Agreements;

namespace Pelbefen.ExternalCommunication.CRU.Models.Agreements;

public sealed record OsobaFizyczna(
    string Kraj,
    bool? CzyKonsorcjum,
    string Imie,
    string Nazwisko,
    NiejawnoscStrony? NiejawnoscStrony = null
) : StronaUmowy("SU02", Kraj, CzyKonsorcjum);
