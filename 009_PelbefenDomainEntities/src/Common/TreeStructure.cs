/*
 * Base for tree entities with a nullable ParentId and a Children collection. TraverseChildren
 * calls the action on each descendant depth-first, parent before children, and skips the node
 * itself. Each TDAO must be a TreeStructure<TDAO>.
 */
namespace Pelbefen.Domain.Entities.Common;

public abstract class TreeStructure<TDAO> : BaseModel where TDAO : class
{
    public Guid? ParentId { get; set; }

    public ICollection<TDAO> Children { get; set; }

    public void TraverseChildren(Action<TDAO> action)
    {
        if (Children == null)
            return;

        foreach (var c in Children)
        {
            action(c);
            (c as TreeStructure<TDAO>).TraverseChildren(action);
        }
    }
}
