/*
 * Defines the SU04 variant, which holds only Regon. Kraj and CzyKonsorcjum are always null.
 */
using Pelbefen.ExternalCommunication.CRU.Models.Agreements;

namespace Pelbefen.ExternalCommunication.CRU.Models.Agreements;

public sealed record StronaJsfp(
    string Regon
) : StronaUmowy("SU04", null, null);
