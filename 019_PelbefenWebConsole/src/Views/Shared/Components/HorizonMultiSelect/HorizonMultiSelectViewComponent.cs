/*
 * Renders a multi-select control from its definition, putting the definition's key in ViewBag as
 * MultiSelectName and passing the definition as the view's model.
 */
using System;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.DTO.Settings.UIViewDefinition;

namespace Pelbefen.Web.Console.Views.Shared.Components.HorizonMultiSelect
{
    public class HorizonMultiSelectViewComponent : ViewComponent
    {
        public HorizonMultiSelectViewComponent()
        {

        }
        public IViewComponentResult Invoke(IMultiSelect multiSelect)
        {
            ViewBag.MultiSelectName = multiSelect.Key;
            return View(multiSelect);
        }


    }


}
