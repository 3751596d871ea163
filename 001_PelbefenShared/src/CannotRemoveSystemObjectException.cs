/*
 * Exception that can carry the id of the system object whose removal was refused.
 */
namespace Pelbefen.Shared;

public class CannotRemoveSystemObjectException : Exception
{
    public Guid? SystemObjectId { get; set; }
}
