/*
 * Read-side shape of a command outcome: status, optional id, payload, messages, integer paging
 * values keyed by string, and style names per id. Only Id is settable.
 */
using Pelbefen.Utilities;

namespace Pelbefen.Web.DTO.Common.Commands;

public interface ICommandResult
{
    ResultStatus CommandStatus { get; }
    Guid? Id { get; set; }

    object Data { get; }
    List<IResultMessage> Messages { get; }
    Dictionary<string, int> Paging { get; }
    Dictionary<Guid, HashSet<string>> Styles { get; }
}
