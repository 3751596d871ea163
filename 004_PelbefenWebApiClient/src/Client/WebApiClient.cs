/*
 * Sends JSON, multipart and patch requests to the API and wraps every reply in ApiResponse. The
 * constructor picks an HttpClient: a new one with a 10-minute timeout and HTTP/2 when disableSsl
 * is set, or the named "apiClient" client otherwise. It copies the current web request's bearer
 * token, languages, culture cookie and client IP into the default headers, so every later call
 * carries them. Typed methods go through ApiResponse.CreateAsync to get Content, and untyped ones
 * use Create for metadata only. The tenant id and object cache found at construction serve
 * reference-data invalidation.
 */
using AutoMapper;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Microsoft.Extensions.Primitives;
using Microsoft.AspNetCore.Localization;
using Newtonsoft.Json;
using System.Text;
using Microsoft.AspNetCore.JsonPatch;
using System.Security.Cryptography.X509Certificates;
using Pelbefen.Web.ApiClient.Extensions;
using System.Text.Json;

namespace Pelbefen.Web.ApiClient.Client
{
    public class WebApiClient
    {
        /// <summary>
        /// Public and mutable; the Set methods change its default headers, which apply to every
        /// request it sends.
        /// </summary>
        public HttpClient httpClient;
        private readonly IMapper mapper;
        private readonly ApiObjectCache objectCache;
        /// <summary>
        /// Taken from the user's "DralaDexId" claim; null when the claim is missing, unparsable or
        /// Guid.Empty.
        /// </summary>
        private readonly Guid? cacheTenantId;

        // constructor for non-di usage (standalone dummy-clients)
        public WebApiClient(IHttpClientFactory httpClientFactory, IServiceProvider serviceProvider, IMapper mapper, ILogger<WebApiClient> logger = null, bool disableSsl = false)
        {
            if (disableSsl)
            {
                var clientHandler = new HttpClientHandler();

                this.httpClient = new HttpClient(clientHandler)
                {
                    Timeout = TimeSpan.FromMinutes(10),
                    DefaultRequestVersion = new Version(2, 0)
                };
                // Only this path resets Accept to application/json; the factory client keeps its
                // own default headers.
                this.httpClient.DefaultRequestHeaders.Accept.Clear();
                this.httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            }
            else
            {
                this.httpClient = httpClientFactory.CreateClient("apiClient");
            }

            var acceptLanguage = new Microsoft.Extensions.Primitives.StringValues();
            string requestCulture = null;

            var httpContextAccessor = serviceProvider.GetService<IHttpContextAccessor>();
            this.objectCache = serviceProvider.GetService<ApiObjectCache>();
            cacheTenantId = Guid.TryParse(httpContextAccessor?.HttpContext?.User.FindFirst("DralaDexId")?.Value, out var tenantId) && tenantId != Guid.Empty
                ? tenantId
                : (Guid?)null;

            // Without an IHttpContextAccessor or a current request, no headers are copied and the
            // caller must set them.
            if (httpContextAccessor != null)
            {
                var token = httpContextAccessor.HttpContext?.User?.GetAuthenticationToken();

                // These results are bool?, null when there is no context, so the == true tests
                // below treat null as absent.
                var hasAcceptLanguage = httpContextAccessor.HttpContext?.Request?.Headers?.TryGetValue("Accept-Language", out acceptLanguage);
                var hasRequestCulture = httpContextAccessor.HttpContext?.Request?.Cookies?.TryGetValue(CookieRequestCultureProvider.DefaultCookieName, out requestCulture);
                var ipAddress = httpContextAccessor.HttpContext?.Connection?.RemoteIpAddress?.ToString();

                // A null token leaves Authorization unset.
                if (token != null) this.SetAuthenticationToken(token);
                if (hasAcceptLanguage == true) this.SetAcceptLanguage(acceptLanguage);
                if (hasRequestCulture == true) this.SetRequestCulture(requestCulture);
                if (ipAddress != null) this.SetIpAddress(ipAddress);
            }

            this.mapper = mapper;
        }

        internal void InvalidateReferenceData<TDto>(Guid? itemId)
        {
            // Maps the DTO type to a cache category; any other DTO maps to None and is still
            // passed to the cache.
            var businessObjectType = typeof(TDto) == typeof(Pelbefen.Web.DTO.Settings.Dictionary.DictionaryDefinitionDto)
                ? Pelbefen.Shared.Common.BusinessObjectType.DictionaryDefinition
                : typeof(TDto) == typeof(Pelbefen.Web.DTO.CMDB.AttributeDefinition.AttributeDefinitionDto)
                    ? Pelbefen.Shared.Common.BusinessObjectType.AttributeDefinition
                    : typeof(TDto) == typeof(Pelbefen.Web.DTO.Settings.Translation.TranslationDto)
                        ? Pelbefen.Shared.Common.BusinessObjectType.Translation
                        : Pelbefen.Shared.Common.BusinessObjectType.None;

            // Skipped when no ApiObjectCache is registered; otherwise the tenant found in the
            // constructor is passed along.
            this.objectCache?.InvalidateReferenceData(businessObjectType, itemId, cacheTenantId);
        }

        //apportion base url to httpclient object
        public void SetBaseAddress(string address)
        {
            // new Uri throws for a relative or malformed address, and relative request URIs are
            // later resolved against this one.
            this.httpClient.BaseAddress = new Uri(address);
        }

        public void SetAcceptLanguage(StringValues acceptLangueage)
        {
            // Headers.Add appends, so calling this twice sends both sets of values.
            this.httpClient.DefaultRequestHeaders.Add("Accept-Language", acceptLangueage.ToArray());
        }

        public void SetRequestCulture(string requestCulture)
        {
            // Sends the culture cookie's name as a request header carrying the raw cookie value,
            // not as a Cookie header.
            this.httpClient.DefaultRequestHeaders.Add(CookieRequestCultureProvider.DefaultCookieName, requestCulture);
        }

        public void SetAuthenticationToken(string authenticationToken)
        {
            this.httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", authenticationToken);
        }

        private void SetIpAddress(string ipAddress)
        {
            // Only the constructor adds this, from the connection's RemoteIpAddress.
            this.httpClient.DefaultRequestHeaders.Add("X-Forwarded-For", ipAddress);
        }

        //perform a get request with explicit typing
        public async Task<ApiResponse<TReturn>> GetAsync<TReturn>(string requestUri, System.Threading.CancellationToken? cancellationToken = default)
        {
            // Without a token the plain overload is used; both read the full body before
            // returning.
            var message = cancellationToken.HasValue
                ? await this.httpClient.GetAsync(requestUri, cancellationToken.Value)
                : await this.httpClient.GetAsync(requestUri);

            return await ApiResponse.CreateAsync<TReturn>(message, this.mapper);
        }

        //perform a get request
        public async Task<ApiResponse> GetAsync(string requestUri)
        {
            // Create blocks on reading the body after the async send.
            return ApiResponse.Create(await this.httpClient.GetAsync(requestUri), this.mapper);
        }

        //perform a get request with response headers only early return without reading response body
        public async Task<ApiResponse> GetStreamAsync(string requestUri)
        {
            // ResponseHeadersRead returns once headers arrive, and CreateFile leaves the body
            // unread for GetFile to stream.
            return ApiResponse.CreateFile(await this.httpClient.GetAsync(requestUri, HttpCompletionOption.ResponseHeadersRead), this.mapper);
        }

        public async Task<ApiResponse<TReturn>> PostAsync<TReturn>(string requestUri, object value = null)
        {
            // PostAsJsonAsync serializes with System.Text.Json while responses are parsed with
            // Newtonsoft, so attributes for one serializer are not seen by the other. A null value
            // posts a JSON null body.
            return await ApiResponse.CreateAsync<TReturn>(await this.httpClient.PostAsJsonAsync(requestUri, value), this.mapper);
        }

        public async Task<ApiResponse<TReturn>> PostAsync<TReturn>(string requestUri, object value, System.Threading.CancellationToken cancellationToken)
        {
            return await ApiResponse.CreateAsync<TReturn>(await this.httpClient.PostAsJsonAsync(requestUri, value, cancellationToken), this.mapper);
        }

        //perform a post request
        public async Task<ApiResponse> PostAsync(string requestUri, object value = null)
        {
            return ApiResponse.Create(await this.httpClient.PostAsJsonAsync(requestUri, value), this.mapper);
        }

        public async Task<ApiResponse<TReturn>> PostAsync<TReturn>(string requestUri, IFormFile file)
        {
            // A bare null argument binds to this overload: it is a post without a body.
            if (file == null) return await PostAsync<TReturn>(requestUri, (object)null);
            HttpResponseMessage response = null;

            // Surrounding quotes are trimmed and Path.GetFileName drops any directory part, so a
            // quoted "docs/a.png" becomes a.png.
            var fileName = Path.GetFileName(file.FileName.ToString().Trim('"'));

            // Disposing the multipart content after the send also disposes the stream part inside
            // it.
            using (var content = new MultipartFormDataContent())
            {
                var stream = file.OpenReadStream();
                {
                    // The part is named "File"; file.ContentType must be a valid media type, or
                    // Parse throws before anything is sent.
                    content.Add(new StreamContent(stream)
                    {
                        Headers =
                        {
                            ContentLength = file.Length,
                            ContentType =  MediaTypeHeaderValue.Parse(file.ContentType)
                        }
                    }, "File", fileName);

                    response = await this.httpClient.PostAsync(requestUri, content);
                }
            }
            // Parsing runs after the request content is disposed; the response body is still
            // readable.
            return await ApiResponse.CreateAsync<TReturn>(response, this.mapper);
        }

        //perform a put request
        public async Task<ApiResponse<TReturn>> PutAsync<TReturn>(string requestUri, object value)
        {
            return await ApiResponse.CreateAsync<TReturn>(await this.httpClient.PutAsJsonAsync(requestUri, value), this.mapper);
        }

        //perform a put request
        public async Task<ApiResponse> PutAsync(string requestUri, object value)
        {
            return ApiResponse.Create(await this.httpClient.PutAsJsonAsync(requestUri, value), this.mapper);
        }

        //perform a delete
        public async Task<ApiResponse> DeleteAsync(string requestUri)
        {
            // Untyped, so only the status and envelope metadata come back.
            return ApiResponse.Create(await this.httpClient.DeleteAsync(requestUri), this.mapper);
        }

        //perform a multipart request
        public async Task<ApiResponse> PostMultipartAsync(string requestUri, params FormPart[] formParts)
        {
            var content = new MultipartFormDataContent();

            foreach (var part in formParts)
            {
                // A missing or whitespace FileName adds a plain form field; otherwise the part is
                // added as a file with that name.
                if (!string.IsNullOrWhiteSpace(part.FileName))
                {
                    content.Add(part.HttpContent, part.FormPartName, part.FileName);
                }
                else
                {
                    content.Add(part.HttpContent, part.FormPartName);
                }
            }

            return ApiResponse.Create(await this.httpClient.PostAsync(requestUri, content), this.mapper);
        }

        //perform a multipart request with explicit type response
        public async Task<ApiResponse<TReturn>> PostMultipartAsync<TReturn>(string requestUri, params FormPart[] formParts)
        {
            var content = new MultipartFormDataContent();

            foreach (var part in formParts)
            {
                if (!string.IsNullOrWhiteSpace(part.FileName))
                {
                    content.Add(part.HttpContent, part.FormPartName, part.FileName);
                }
                else
                {
                    content.Add(part.HttpContent, part.FormPartName);
                }
            }

            return await ApiResponse.CreateAsync<TReturn>(await this.httpClient.PostAsync(requestUri, content), this.mapper);
        }

        //perform a patch request
        public async Task<ApiResponse> PatchAsync(string requestUri, IJsonPatchDocument pathDocument)
        {
            // Serialized with Newtonsoft, which the Microsoft.AspNetCore.JsonPatch documents are
            // built for, instead of System.Text.Json.
            HttpContent content = new StringContent(JsonConvert.SerializeObject(pathDocument), Encoding.UTF8, "application/json");
            return ApiResponse.Create(await this.httpClient.PatchAsync(requestUri, content), this.mapper);
        }

        //perform a patch request
        public async Task<ApiResponse<TReturn>> PatchAsync<TReturn>(string requestUri, object value)
        {
            // This typed overload sends value with System.Text.Json, unlike the patch-document
            // overload.
            var response = await this.httpClient.PatchAsJsonAsync(requestUri, value);
            return await ApiResponse.CreateAsync<TReturn>(response, this.mapper);
        }
    }
}
