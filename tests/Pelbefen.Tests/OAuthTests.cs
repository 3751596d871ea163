/*
 * Checks how GoogleService.LoginAsync redeems an authorization code. A recording
 * HttpMessageHandler takes the place of the network: it keeps the request and its form body and
 * answers a fixed token JSON. The test then asserts the POST target, each form field and the
 * tokens read back.
 */
using System.Net;
using System.Text;
using Pelbefen.ExternalCommunication.GoogleApi;
using Xunit;

namespace Pelbefen.Tests;

public class OAuthTests
{
    /// <summary>
    /// Keeps only the last request and the body it read from it, and answers 200 with the JSON it
    /// was built with.
    /// </summary>
    private sealed class RecordingHandler(string answer) : HttpMessageHandler
    {
        public HttpRequestMessage Request { get; private set; }
        public string Body { get; private set; }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            Request = request;
            Body = await request.Content.ReadAsStringAsync(cancellationToken);
            return new HttpResponseMessage(HttpStatusCode.OK)
            {
                Content = new StringContent(answer, Encoding.UTF8, "application/json")
            };
        }
    }

    [Fact]
    public async Task Google_login_redeems_the_code_at_the_token_endpoint_and_keeps_the_refresh_token()
    {
        var handler = new RecordingHandler("""
            {"access_token":"at-1","refresh_token":"rt-1","expires_in":3600,"token_type":"Bearer","scope":"openid email"}
            """);

        var credential = await GoogleService.LoginAsync("code-1", "openid email", "client-1", "secret-1", "https://localhost/signin-google", new HttpClient(handler));

        Assert.Equal(HttpMethod.Post, handler.Request.Method);
        Assert.Equal("https://oauth2.googleapis.com/token", handler.Request.RequestUri.ToString());
        // Splits the url-encoded body on '&' and '=' and unescapes each value, so the escaped
        // redirect_uri compares equal to the plain URL.
        var form = handler.Body.Split('&').Select(p => p.Split('=')).ToDictionary(p => p[0], p => Uri.UnescapeDataString(p[1]));
        Assert.Equal("authorization_code", form["grant_type"]);
        Assert.Equal("code-1", form["code"]);
        Assert.Equal("https://localhost/signin-google", form["redirect_uri"]);
        Assert.Equal("client-1", form["client_id"]);
        Assert.Equal("secret-1", form["client_secret"]);
        Assert.Equal("at-1", credential.Token.AccessToken);
        Assert.Equal("rt-1", credential.Token.RefreshToken);
    }
}
