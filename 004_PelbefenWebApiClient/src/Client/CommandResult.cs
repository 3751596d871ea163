/*
 * Models the JSON envelope the API wraps around results. Messages, paging and per-row styles use
 * underscore-prefixed names, and CommandResult<T> holds the payload under _data. ApiResponse reads
 * bodies into the base type for metadata and into the generic type to pull out the data.
 */
using Newtonsoft.Json;

using Pelbefen.Utilities;

using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelbefen.Web.ApiClient.Client
{
    public class CommandResult
    {
        public CommandResult(ResultStatus commandStatus)
        {
            CommandStatus = commandStatus;
        }

        public CommandResult()
        {
        }

        /// <summary>
        /// CommandStatus and Id have no JsonProperty, so Newtonsoft binds them by property name.
        /// </summary>
        public ResultStatus CommandStatus { get; set; }

        [JsonProperty("_messages")]
        public List<ResultMessage> Messages { get; set; }

        [JsonProperty("_paging")]
        public Paging Paging { get; set; }

        /// <summary>
        /// Keyed by row Guid; ApplyStyles copies each set onto the matching IStyled row.
        /// </summary>
        [JsonProperty("_styles")]
        public Dictionary<Guid, HashSet<string>> Styles { get; set; }

        public Guid? Id { get; set; }

        public string GetMessagesFormatted()
        {
            // Joins each message's ToString with CRLF, and returns null when Messages is null.
            return Messages == null ? null : string.Join("\r\n", Messages.Select(x => x.ToString()));
        }
    }

    public class CommandResult<T> : CommandResult
    {
        [JsonProperty("_data")]
        public T Data { get; set; }

        public static implicit operator T(CommandResult<T> response) => response.Data;

        public CommandResult() : base()
        {
        }
    }
}
