/*
 * Holds an optional, settable map from string keys to logging levels.
 */
using Microsoft.Extensions.Logging;

namespace Pelbefen.Web.API
{
    public class LogLevelConfig
    {
        public Dictionary<string, LogLevel>? LogLevel { get; set; }
    }
}
