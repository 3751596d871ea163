/*
 * Defines the StronaUmowy variant with Rodzaj fixed to SU03, carrying Nazwa, Regon, Nip,
 * DaneAdresowe and an optional NiejawnoscStrony.
 */
using Pelbefen.ExternalCommunication.CRU.Models.Agreements;

namespace Pelbefen.ExternalCommunication.CRU.Models.Agreements;

public sealed record Jsfp(
    string Kraj,
    bool? CzyKonsorcjum,
    string Nazwa,
    string Regon,
    string Nip,
    DaneAdresowe DaneAdresowe,
    NiejawnoscStrony? NiejawnoscStrony = null
) : StronaUmowy("SU03", Kraj, CzyKonsorcjum);
