/*
 * One result message with an integer level, a field name and text, all read-only.
 */
namespace Pelbefen.Web.DTO.Common.Commands;

public interface IResultMessage
{
    int MessageLevel { get; }
    string Field { get; }
    string Message { get; }
}
