/*
 * Builds and walks a tree of directory objects, each node wrapping one DomainObjectDto. BuildTree
 * fills Childs from one flat list, setting each child's Parent as it creates it, then recurses
 * into every child with that same list. Traverse then visits the tree depth-first, calling the
 * action on a parent before its children.
 */
namespace Pelbefen.Web.DTO.Settings.ActiveDirectory.DirectoryNode
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Pelbefen.Shared.Domain.Discovery;
    using Pelbefen.Web.DTO.Common;
    using Pelbefen.Web.DTO.Settings.ActiveDirectory.DirectoryObject;

    public class DirectoryNodeDto : BaseDto, IDirectoryNode
    {
        public DirectoryNodeDto() { }

        public DirectoryNodeDto(DomainObjectDto value)
        {
            this.DistinguishedName = value.DistinguishedName;
            this.Value = value;
            this.CanHaveChilds = value.CanHaveChilds;
        }

        public string? DistinguishedName { get; set; }
        public string ParentId { get; set; }
        public bool CanHaveChilds { get; set; }

        public DomainObjectDto? Value { get; set; }
        public IEnumerable<DirectoryNodeDto>? Childs { get; set; }
        public IDirectoryNode? Parent { get; private set; }

        IEnumerable<IDirectoryNode> IDirectoryNode.Childs => Childs;
        IDomainObject IDirectoryNode.Value => Value;

        public DirectoryNodeDto BuildTree(IEnumerable<DomainObjectDto> avalaibleObjects)
        {
            // A child is any object whose Ancestor equals this node's DistinguishedName after
            // upper-casing both, so "ou=a,dc=x" matches "OU=A,DC=X". The full list is scanned
            // again at every node.
            this.Childs = avalaibleObjects.Where(c => c.Ancestor?.ToUpper() == this.DistinguishedName?.ToUpper()).ToList().ConvertAll(o => { return new DirectoryNodeDto(o) { Parent = this }; });
            foreach (DirectoryNodeDto child in this.Childs)
            {
                child.BuildTree(avalaibleObjects);
            }
            return this;
        }
        public DirectoryNodeDto Traverse(Action<DirectoryNodeDto> action)
        {
            action.Invoke(this);
            // Traverse expects Childs to be set, as BuildTree does for every node it creates.
            foreach (DirectoryNodeDto child in this.Childs)
            {
                child.Traverse(action);
            }
            return this;
        }
    }
}
