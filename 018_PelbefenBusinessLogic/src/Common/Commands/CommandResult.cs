/*
 * Collects the outcome of a command or query: a status, an optional id, a data payload with
 * paging, and a list of messages tagged with a field and a level of error, info or warning. Each
 * constructor fills one mix of these, and the Add methods append messages later. HasErrors and the
 * Message getter read back from the same private list. The query handlers wrap repository results
 * through the data-access constructor.
 */
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.Common.Commands
{
    public class CommandResult : ICommandResult
    {
        /// <summary>
        /// Leaves CommandStatus at the enum's default value and leaves Data and Paging null.
        /// </summary>
        public CommandResult()
        {
        }

        public CommandResult(Guid id)
        {
            Id = id;
            CommandStatus = ResultStatus.OK;
        }

        public CommandResult(IDataAccessResult result)
        {
            // The cast throws InvalidCastException unless GetData returns something assignable to
            // IEnumerable<object>; Paging is only ever assigned in this constructor.
            Data = (IEnumerable<object>)result.GetData();
            Paging = result.Paging;
            CommandStatus = result.Status;
        }

        public CommandResult(ResultStatus status)
        {
            CommandStatus = status;
        }

        public CommandResult(ResultStatus status, string error)
        {
            CommandStatus = status;
            this.AddErrorMessage("", error);
        }

        public ResultStatus CommandStatus { get; set; }

        public object Data { get; set; }

        public Guid? Id { get; set; }

        /// <summary>
        /// Returns a new copy on each call, so adding to the returned list does not change this
        /// result; use the Add methods instead.
        /// </summary>
        public List<IResultMessage> Messages => messages.ToList<IResultMessage>();

        /// <summary>
        /// Setting it adds an error message without a field (as the status-and-error constructor
        /// does); reading it gives the first message's text.
        /// </summary>
        public string Message
        {
            // Reads the first message of any level, not only errors, and gives null when there are
            // none.
            get => messages.FirstOrDefault()?.Message;
            set { if (!string.IsNullOrEmpty(value)) AddErrorMessage("", value); }
        }

        public Dictionary<string, int> Paging { get; }

        public Dictionary<Guid, HashSet<string>> Styles { get; set; }

        public void AddErrorMessages(Dictionary<string, List<string>> messagesOdField)
        {
            foreach (var (field, innerMessages) in messagesOdField)
            {
                foreach (var message in innerMessages)
                {
                    messages.Add(new ResultMessage(ResultMessageLevel.Error, field, message));
                }
            }
        }

        public CommandResult AddErrorMessage(string field, string message)
        {
            messages.Add(new ResultMessage(ResultMessageLevel.Error, field, message));
            return this;
        } 
        
        public CommandResult AddInfoMessage(string field, string message)
        {
            messages.Add(new ResultMessage(ResultMessageLevel.Info, field, message));
            return this;
        }

        /// <summary>
        /// Unlike the error and info variants, this returns nothing, so it cannot be chained.
        /// </summary>
        public void AddWarningMessage(string field, string message)
        {
            messages.Add(new ResultMessage(ResultMessageLevel.Warning, field, message));
        }

        private List<ResultMessage> messages = new List<ResultMessage>();
        /// <summary>
        /// True once any error-level message exists, whatever CommandStatus says; the check
        /// compares against the interface's integer level.
        /// </summary>
        public bool HasErrors => Messages.Any(x => x.MessageLevel == (int)ResultMessageLevel.Error);
    }


    public class ResultMessage : IResultMessage
    {
        public ResultMessage(ResultMessageLevel messageLevel, string field, string message)
        {
            MessageLevel = messageLevel;
            Field = field;
            Message = message;
        }

        public ResultMessageLevel MessageLevel { get; set; }
        public string Field { get; set; }
        public string Message { get; set; }

        int IResultMessage.MessageLevel => (int)MessageLevel;
    }
}
