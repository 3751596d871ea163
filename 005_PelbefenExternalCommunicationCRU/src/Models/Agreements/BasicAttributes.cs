/*
 * Positional records for an agreement's subject details and its changes. The `property:` target
 * puts each `JsonProperty` on the generated property, so Newtonsoft.Json reads and writes the
 * camelCase names given.
 */
using Newtonsoft.Json;

namespace Pelbefen.ExternalCommunication.CRU.Models.Agreements
{
    /// <summary>
    /// The two secrecy fields are optional trailing parameters. When a caller leaves them out, they
    /// take `default(Niejawnosc)`.
    /// </summary>
    public record SzczegolyUmowy
    (
        [property: JsonProperty("przedmiotUmowy")]
        string PrzedmiotUmowy,

        [property: JsonProperty("wartoscPrzedmiotu")]
        string WartoscPrzedmiotu,

        [property: JsonProperty("opisWartosciPrzedmiotu")]
        string OpisWartosciPrzedmiotu,

        [property: JsonProperty("niejawnoscPrzedmiotu")]
        Niejawnosc NiejawnoscPrzedmiotu = default,

        [property: JsonProperty("niejawnoscWartosciPrzedmiotu")]
        Niejawnosc NiejawnoscWartosciPrzedmiotu = default
    );

    public record ZmianyUmowy(
        [property: JsonProperty("rodzajZmiany")]
        string RodzajZmiany,

        [property: JsonProperty("dataZmiany")]
        string DataZmiany,

        [property: JsonProperty("komentarz")]
        string Komentarz
    );

}
