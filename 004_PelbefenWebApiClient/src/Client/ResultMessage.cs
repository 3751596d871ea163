/*
 * One server message with a level, an optional field and text. It is stamped with local time when
 * constructed, and deserialization overwrites that time only if the JSON carries CreationTime.
 */
using System;

namespace Pelbefen.Web.ApiClient.Client
{
    public class ResultMessage
    {
        public ResultMessage()
        {
            this.CreationTime = DateTime.Now;
        }

        public ResultMessage(ResultMessageLevel messageLevel, string field, string message):this()
        {
            this.MessageLevel = messageLevel;
            this.Field = field;
            this.Message = message;
        }

        public ResultMessageLevel MessageLevel { get; set; }

        public string Field { get; set; }

        public string Message { get; set; }

        public DateTime CreationTime { get; set; }

        public override string ToString()
        {
            // For example, Error level, field "Name" and text "Required" give "[Error] Name
            // Required"; a null field prints "-".
            return $"[{Enum.GetName(this.MessageLevel)}] {this.Field ?? "-"} {this.Message}";
        }
    }
}
