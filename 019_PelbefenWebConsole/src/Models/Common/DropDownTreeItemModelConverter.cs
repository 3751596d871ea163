/*
 * Turns a flat list of items into a nested tree. Every item without a ParentId becomes a root, and
 * children are attached to it recursively until no deeper matches remain.
 */
using Kendo.Mvc.UI;

namespace Pelbefen.Web.Console.Models.Common
{
    public class DropDownTreeItemModelConverter
    {
        public List<DropDownTreeItemModel> Convert(List<IDropDownTreeItemModel> source)
        {
            void AssignChilds(DropDownTreeItemModel parent)
            {
                // A child matches when its ParentId, turned into a string, equals the parent's Id,
                // so items whose parent is not in the list are never reached.
                var children = source.Where(x => (x.ParentId?.ToString() ?? null) == parent.Id)
                    .Select(x => x.GetTreeItemModel())
                    .ToList();

                parent.HasChildren = children.Any();
                parent.Items.AddRange(children);

                foreach (var node in parent.Items)
                {
                    AssignChilds(node);
                }
            }

            var root = new List<DropDownTreeItemModel>();

            var rootNodes = source.Where(x => x.ParentId == null).ToList();

            foreach (var rootItem in rootNodes)
            {
                DropDownTreeItemModel t = rootItem?.GetTreeItemModel();
                AssignChilds(t);
                root.Add(t);
            }

            return root;
        }
    }
}
