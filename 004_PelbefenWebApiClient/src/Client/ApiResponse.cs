/*
 * Wraps an HttpResponseMessage together with the envelope metadata the server sends beside a body:
 * messages, paging and styles. Create reads the body synchronously and keeps only metadata.
 * CreateFile skips the body so it can still be streamed, and CreateAsync<T> also extracts a typed
 * Content. Callers then read the status, split messages by level, push errors into MVC model state
 * or take the content as a file. The message is held as a field, so members that read the body
 * read it again from that same message.
 */
using AutoMapper;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pelbefen.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient.Client
{
    public class ApiResponse
    {
        /// <summary>
        /// StatusCode, IsSuccess, GetFile and every body-reading member go through this message.
        /// </summary>
        protected HttpResponseMessage _message;

        protected readonly IMapper mapper;

        protected ApiResponse(HttpResponseMessage message, IMapper mapper, CommandResult metaData = null)
        {
            this._message = message;
            this.mapper = mapper;
            this.Metadata = metaData;
        }

        /// <summary>
        /// Null when the body was not a JSON object or did not parse, and always null after
        /// CreateFile.
        /// </summary>
        public CommandResult Metadata { get; protected set; }

        /// <summary>
        /// No factory here sets this; callers assign it.
        /// </summary>
        public ApiActionType ActionType { get; set; }

        public HttpStatusCode StatusCode { get => _message.StatusCode; }

        public static ApiResponse Create(HttpResponseMessage message, IMapper mapper)
        {
            CommandResult metadata = null;
            try
            {
                // Blocks on the body read. A parse failure, or a body that is a JSON array or a
                // plain value, leaves metadata null instead of throwing.
                var content = JToken.Parse(message.Content.ReadAsStringAsync().GetAwaiter().GetResult());
                if (content is JObject)
                {
                    metadata = content.ToObject<CommandResult>();
                }
            }
            catch
            {
            }

            return new ApiResponse(message, mapper, metadata);
        }

        public static ApiResponse CreateFile(HttpResponseMessage message, IMapper mapper)
        {
            // No body is read, so a response fetched with ResponseHeadersRead can still be
            // streamed through GetFile.
            return new ApiResponse(message, mapper, null);
        }

        /// <summary>
        /// The envelope carries "_data"; a body without it is treated as a bare T. A failing status's
        /// messages-only body that T can't hold leaves Content default; any other parse failure is
        /// rethrown with the raw JSON as the inner exception's message.
        /// </summary>
        public static async Task<ApiResponse<T>> CreateAsync<T>(HttpResponseMessage message, IMapper mapper)
        {
            T content = default;
            CommandResult metadata = null;
            var json = await message.Content.ReadAsStringAsync();
            try
            {
                var parsed = JToken.Parse(json);
                var parsedObject = parsed as JObject;
                if (parsedObject != null && parsedObject.ContainsKey("_data"))
                {
                    // On a failing status with an _data envelope, Content stays default and only
                    // metadata is filled.
                    if (message.IsSuccessStatusCode)
                    {
                        //workaround: attempt to deserialize to a list and get the first element for single element deserialization
                        if (!typeof(IList).IsAssignableFrom(typeof(T)))
                        {
                            // An empty _data list throws at the index below. With a non-list T, an
                            // _data holding a single object instead of an array also fails to read
                            // as List<T>. Both cases surface as the parse exception.
                            var result = parsed.ToObject<CommandResult<List<T>>>();
                            content = (T)((IList)result.Data)[0];
                        }
                        else
                        {
                            // A list T such as List<SomeDto> binds _data directly.
                            var resultList = parsed.ToObject<CommandResult<T>>();
                            content = resultList.Data;
                        }
                    }
                }
                else if (message.IsSuccessStatusCode || parsedObject?.ContainsKey("_messages") != true)
                {
                    content = parsed.ToObject<T>();
                }
                else
                {
                    // A failing status's messages-only body that can't be read as T (a list, a
                    // value) leaves Content default, so the caller gets the status and messages.
                    try { content = parsed.ToObject<T>(); } catch (Exception) { }
                }
                try
                {
                    // Metadata is read from the same token for every shape. An array or a plain
                    // value cannot become a CommandResult, so this inner catch leaves metadata
                    // null while keeping content.
                    metadata = parsed.ToObject<CommandResult>();
                }
                catch (Exception)
                {
                }
            }
            catch (Exception)
            {
                // Non-JSON bodies such as an HTML error page also land here, since JToken.Parse
                // throws for them.
                throw new Exception("Error parsing server response.", new Exception(json));
            }
            
            return new ApiResponse<T>(message, content, mapper, metadata);
        }

        /// <summary>
        /// Reads the body synchronously, so errors are in modelState when it returns; a body that
        /// does not parse adds no errors. Expects a 4xx body
        /// shaped as field name to list of messages.
        /// </summary>
        public void ApplyModelErrorsAsync(ModelStateDictionary modelState)
        {
            // Only 4xx statuses are read: 422 passes, while 500 or 302 add nothing.
            if ((int)this._message.StatusCode >= 400 && (int)this._message.StatusCode < 500)
            {
                Dictionary<string, List<string>> errorresult;
                try
                {
                    // A body of another shape, such as an envelope whose values are not string
                    // lists, throws JsonException and returns with nothing added. A literal null
                    // body gives null, which the next check handles.
                    errorresult = JsonConvert.DeserializeObject<Dictionary<string, List<string>>>(this._message.Content.ReadAsStringAsync().GetAwaiter().GetResult());
                }
                catch (JsonException)
                {
                    return;
                }
                if (errorresult == null) return;

                foreach (var validationMessage in errorresult)
                {
                    foreach (var message in validationMessage.Value)
                    {
                        // Each message is added under its field key, so one field can collect
                        // several errors.
                        modelState.AddModelError(validationMessage.Key, message.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Works from the parsed envelope, not the raw body. Only Error-level messages are copied,
        /// keyed by Field; ModelStateDictionary throws on a null key, so an error without a Field
        /// throws here.
        /// </summary>
        public  void ApplyModelErrors(ModelStateDictionary modelState)
        {
            if (Metadata?.Messages == null) return;

            foreach (var errorMessage in Metadata.Messages.Where(x => x.MessageLevel == ResultMessageLevel.Error))
            {
                modelState.AddModelError(errorMessage.Field, errorMessage.Message);
            }
        }

        public async Task<Microsoft.AspNetCore.Mvc.ValidationProblemDetails> ReadValidationProblemDetails()
        {
            try
            {
                // A body that is not valid JSON for ValidationProblemDetails returns null instead
                // of throwing.
                return await this._message.Content.ReadFromJsonAsync<Microsoft.AspNetCore.Mvc.ValidationProblemDetails>();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Lets a response be compared with, or passed as, an HttpStatusCode; a null response
        /// throws.
        /// </summary>
        public static implicit operator HttpStatusCode(ApiResponse response) => response.StatusCode;

        /// <summary>
        /// True for 200–299, the same range EnsureStatusCodeAsync checks by hand.
        /// </summary>
        public bool IsSuccess => _message.IsSuccessStatusCode;

        public FileResponse GetFile()
        {
            // Wraps the live content, which pairs with CreateFile and GetStreamAsync so the body
            // is read only when the caller opens it.
            return new FileResponse(this._message.Content);
        }

        /// <summary>
        /// Both message lists are null, not empty, when there is no metadata or no messages, so
        /// callers must check before enumerating.
        /// </summary>
        public List<string> GetInfoList()
        {
            return this.Metadata?.Messages?.Where(x => x.MessageLevel == ResultMessageLevel.Info).Select(x => x.Message).ToList();
        }

        public List<string> GetErrorList()
        {
            return this.Metadata?.Messages?.Where(x => x.MessageLevel == ResultMessageLevel.Error).Select(x => x.Message).ToList();
        }

        public async Task<ApiResponse> EnsureStatusCodeAsync()
        {
            // Any status outside 200–299 throws with the raw body as the message; otherwise the
            // same instance is returned for chaining.
            if ((int)this.StatusCode < 200 || (int)this.StatusCode >= 300)
            {
                throw new Exception(await this._message.Content.ReadAsStringAsync());
            }
            return this;
        }
    }
}
