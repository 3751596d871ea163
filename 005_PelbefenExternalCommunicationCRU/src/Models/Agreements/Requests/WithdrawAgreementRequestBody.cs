/*
 * Wraps the withdrawal entries in an umowy JSON array and is visible only inside this assembly.
 */
using Newtonsoft.Json;

namespace Pelbefen.ExternalCommunication.CRU.Models.Agreements.Requests;

internal record WithdrawAgreementRequestBody(
    [property: JsonProperty("umowy")] IEnumerable<WithdrawAgreementRequest> Umowy);
