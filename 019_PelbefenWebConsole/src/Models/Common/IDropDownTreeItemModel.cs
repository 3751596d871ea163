/*
 * Lets items with an optional Id and ParentId build their own Kendo DropDownTreeItemModel.
 */
using Kendo.Mvc.UI;
using System;

namespace Pelbefen.Web.Console.Models.Common
{
    public interface IDropDownTreeItemModel
    {
        Guid? Id { get; set; }
        Guid? ParentId { get; set; }
        DropDownTreeItemModel GetTreeItemModel();
    }
}
