// Stands in for ES.FX.Vies (VIES VAT number check client; not served by the registry): sends the check to the
// European Commission's VIES REST service and reads its answer.
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ES.FX.Vies;

public class VatCheckService
{
    private const string CheckVatNumberUrl = "https://ec.europa.eu/taxation_customs/vies/rest-api/check-vat-number";

    private static readonly HttpClient SharedClient = new() { Timeout = TimeSpan.FromSeconds(30) };

    private static readonly JsonSerializerOptions JsonOptions = new(JsonSerializerDefaults.Web);

    /// <summary>
    /// Checks one VAT number. A number that VIES reports as not valid, or any error answer, throws.
    /// </summary>
    public async Task<VatCheckResult> CheckAsync(VatCheckRequest request, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(request);

        using var response = await SharedClient.PostAsJsonAsync(
            CheckVatNumberUrl,
            new CheckVatNumberBody(request.CountryCode, request.VatNumber),
            JsonOptions,
            cancellationToken);

        var body = await response.Content.ReadAsStringAsync(cancellationToken);
        if (!response.IsSuccessStatusCode)
        {
            throw new HttpRequestException($"VIES returned {(int)response.StatusCode}: {body}", null, response.StatusCode);
        }

        var answer = JsonSerializer.Deserialize<CheckVatNumberAnswer>(body, JsonOptions)
            ?? throw new InvalidOperationException("VIES returned an empty answer.");

        if (answer.ErrorWrappers is { Length: > 0 })
        {
            throw new InvalidOperationException("VIES error: " + string.Join(", ", answer.ErrorWrappers.Select(e => e.Error)));
        }

        if (!answer.Valid)
        {
            throw new InvalidOperationException($"VAT number {request.CountryCode}{request.VatNumber} is not valid.");
        }

        return new VatCheckResult
        {
            CountryCode = answer.CountryCode,
            VatNumber = answer.VatNumber,
            Name = OrNull(answer.Name),
            Address = OrNull(answer.Address)
        };
    }

    // VIES answers "---" where the member state withholds a value.
    private static string OrNull(string value) => string.IsNullOrWhiteSpace(value) || value == "---" ? null : value;

    private sealed record CheckVatNumberBody(string CountryCode, string VatNumber);

    private sealed class CheckVatNumberAnswer
    {
        public string CountryCode { get; set; }
        public string VatNumber { get; set; }
        public bool Valid { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }

        [JsonPropertyName("errorWrappers")]
        public ErrorWrapper[] ErrorWrappers { get; set; }
    }

    private sealed class ErrorWrapper
    {
        public string Error { get; set; }
        public string Message { get; set; }
    }
}
