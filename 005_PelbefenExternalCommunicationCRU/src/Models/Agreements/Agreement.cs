/*
 * Describes one agreement as sent to CRU. The JsonProperty names apply under Newtonsoft.Json,
 * while PublishAsync serializes with System.Text.Json, whose camelCase policy yields the same
 * names here. NumerPorzadkowy and AgreementId are nullable and are dropped from the request when
 * null.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Pelbefen.ExternalCommunication.CRU.Models.Agreements
{
    public record Agreement(
        [property: JsonProperty("numerPorzadkowy")]
        int? NumerPorzadkowy,

        [property: JsonProperty("agreementId")]
        Guid? AgreementId,

        [property: JsonProperty("komorkaWewnetrznaJsfp")]
        string KomorkaWewnetrznaJsfp,

        [property: JsonProperty("finansowanaZeSrodkow")]
        bool FinansowanaZeSrodkow,

        [property: JsonProperty("podstawoweDane")]
        PodstawoweDane PodstawoweDane,

        [property: JsonProperty("okresObowiazywania")]
        OkresObowiazywania OkresObowiazywania,

        [property: JsonProperty("szczegolyUmowy")]
        SzczegolyUmowy SzczegolyUmowy,

        [property: JsonProperty("stronyUmowy")]
        List<StronaUmowy> StronyUmowy,

        [property: JsonProperty("zmianyUmowy")]
        List<ZmianyUmowy> ZmianyUmowy
    );
}
