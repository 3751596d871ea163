/*
 * Exercises two external-communication pieces with no network: a CRU client whose HttpClient sends
 * through an in-test handler, and the text form of an EU VAT lookup result. The handler keeps the
 * last request it was given and answers every call with the same 200 JSON body, so one test can
 * check both the outgoing method and address and how the client reads a reply.
 */
using System.Net;
using System.Text;
using Microsoft.Extensions.Logging.Abstractions;
using Pelbefen.ExternalCommunication.CRU;
using Pelbefen.ExternalCommunication.CRU.Models.Agreements;
using Pelbefen.ExternalCommunication.GUSAndVIES.Models;
using Xunit;

namespace Pelbefen.Tests;

public class ExternalCommunicationTests
{
    private sealed class RecordingHandler(string answer) : HttpMessageHandler
    {
        public HttpRequestMessage Request { get; private set; }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            Request = request;
            return Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK)
            {
                Content = new StringContent(answer, Encoding.UTF8, "application/json")
            });
        }
    }

    [Fact]
    public async Task Cru_publish_returns_per_record_errors_of_a_success_answer_instead_of_throwing()
    {
        var handler = new RecordingHandler("""
            {"message":"done","successCount":0,"errorCount":1,"success":{},
             "errors":{"1":{"status":"ERROR","message":"Niepoprawne dane","fields":{"numerUmowy":"wymagane"}}}}
            """);
        // Keep the trailing slash on the base address: relative addresses resolve against it, so
        // without it the last segment would be replaced and the asserted address would lose
        // "api/".
        var client = new CruClient(new HttpClient(handler) { BaseAddress = new Uri("http://cru.test/v1/api/") }, NullLogger.Instance);

        var result = await client.Agreements.PublishAsync(Array.Empty<Agreement>());

        Assert.Equal(HttpMethod.Post, handler.Request.Method);
        Assert.Equal("http://cru.test/v1/api/publish/agreements", handler.Request.RequestUri.ToString());
        Assert.Equal(1, result.ErrorCount);
        Assert.Equal("Niepoprawne dane", result.Errors["1"].Message);
        Assert.Equal("wymagane", result.Errors["1"].Fields["numerUmowy"]);
    }

    [Fact]
    public void Vies_information_text_flattens_address_line_breaks()
    {
        var info = new EuropeanVatInformation
        {
            CountryCode = "PL",
            VatNumber = "1234567890",
            Name = "Firma",
            Address = "ul. Prosta 1\n00-001 Warszawa"
        };

        // The newline inside Address comes out as ", " in the text, so the whole result stays on
        // one line.
        Assert.Equal("PL 1234567890: Firma, ul. Prosta 1, 00-001 Warszawa", info.ToString());
    }
}
