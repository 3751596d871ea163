/*
 * Serializes one withdrawal entry as JSON with agreementId and komentarz fields, using Newtonsoft
 * attributes.
 */
using Newtonsoft.Json;

namespace Pelbefen.ExternalCommunication.CRU.Models.Agreements.Requests;

public record WithdrawAgreementRequest(
    [property: JsonProperty("agreementId")] Guid AgreementId,
    [property: JsonProperty("komentarz")] string Komentarz);
