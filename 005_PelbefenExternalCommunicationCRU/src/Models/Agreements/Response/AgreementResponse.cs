/*
 * Response shapes for agreement operations: one created agreement's `Guid` and system number, and
 * a batch publish result with counts plus per-key success and error entries. Each positional
 * record binds its JSON names through `JsonProperty` on the generated properties.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Pelbefen.ExternalCommunication.CRU.Models.Agreements.Response
{
    public record AgreementResponse
    (
        [property: JsonProperty("agreementId")]
        Guid AgreementId,

        [property: JsonProperty("numerSystemowy")]
        int NumerSystemowy
    );

    /// <summary>
    /// `Success` and `Errors` are string-keyed maps, and the counts are separate fields, so nothing
    /// here keeps `SuccessCount` equal to `Success.Count` or `ErrorCount` equal to `Errors.Count`.
    /// </summary>
    public sealed record PublishAgreementsResponse
    (
        [property: JsonProperty("message")]
        string Message,

        [property: JsonProperty("successCount")]
        int SuccessCount,

        [property: JsonProperty("errorCount")]
        int ErrorCount,

        [property: JsonProperty("success")]
        Dictionary<string, SuccessResult> Success,

        [property: JsonProperty("errors")]
        Dictionary<string, ErrorResult> Errors
    );

    public sealed record SuccessResult
    (
        [property: JsonProperty("status")]
        string Status,

        [property: JsonProperty("message")]
        string Message,

        [property: JsonProperty("agreementId")]
        Guid AgreementId,

        [property: JsonProperty("externalSystemId")]
        string ExternalSystemId
    );

    public sealed record ErrorResult
    (
        [property: JsonProperty("status")]
        string Status,

        [property: JsonProperty("message")]
        string Message,

        [property: JsonProperty("fields")]
        Dictionary<string, string> Fields
    );
}
