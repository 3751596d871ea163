/*
 * A read-only Id and ParentId, both nullable, let items link into a parent-child tree.
 */
using System;
using System.Linq.Expressions;
using Pelbefen.Web.Console.Extensions;

namespace Pelbefen.Web.Console.Models.Common
{
    public interface ITreeNode
    {
        public Guid? Id { get; }
        public Guid? ParentId { get; }
    }
}
