namespace Pelbefen.Web.Console.Models
{
    /// <summary>
    /// One node of a lazily loaded tree returned as JSON: its id, text, description, a flag, the
    /// parent id, whether it can be expanded and whether it is a leaf.
    /// </summary>
    public class Select2TreeEntry<TId, TText, TDescription, TFlag, TParentId, THasChildren, TIsLeaf>
    {
        public Select2TreeEntry(TId id, TText text, TDescription description, TFlag flag, TParentId parentId, THasChildren hasChildren, TIsLeaf isLeaf)
        {
            Id = id;
            Text = text;
            Description = description;
            Flag = flag;
            ParentId = parentId;
            HasChildren = hasChildren;
            IsLeaf = isLeaf;
        }

        public TId Id { get; set; }
        public TText Text { get; set; }
        public TDescription Description { get; set; }
        public TFlag Flag { get; set; }
        public TParentId ParentId { get; set; }
        public THasChildren HasChildren { get; set; }
        public TIsLeaf IsLeaf { get; set; }
    }
}
