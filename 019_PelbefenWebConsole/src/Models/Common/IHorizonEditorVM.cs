/*
 * Marks a view model that holds a settable HorizonEditor component instance.
 */
using Pelbefen.Web.Console.Views.Shared.Components.HorizonEditor;
using System;

namespace Pelbefen.Web.Console.Models.Common
{
    public interface IHorizonEditorVM
    {
        HorizonEditor Editor { get; set; }
    }
}
