/*
 * Defines the SU01 StronaUmowy variant. Its fields match Jsfp exactly, so only the Rodzaj code
 * tells the two apart.
 */
using Pelbefen.ExternalCommunication.CRU.Models.Agreements;

namespace Pelbefen.ExternalCommunication.CRU.Models.Agreements;

public sealed record Przedsiebiorca(
    string Kraj,
    bool? CzyKonsorcjum,
    string Nazwa,
    string Regon,
    string Nip,
    DaneAdresowe DaneAdresowe,
    NiejawnoscStrony? NiejawnoscStrony = null
) : StronaUmowy("SU01", Kraj, CzyKonsorcjum);
