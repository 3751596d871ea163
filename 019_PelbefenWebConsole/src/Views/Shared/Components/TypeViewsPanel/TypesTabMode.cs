/*
 * Chooses how a types tab shows: None, as a tree, or as a flat list.
 */
using System;

namespace Pelbefen.Web.Console.Views.Shared.Components.TypeViewsPanel
{
    public enum TypesTabMode
    {
        None,
        Tree,
        FlatList
    }
}
