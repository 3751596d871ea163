using System;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.DTO.Requests;
using Pelbefen.Web.DTO.Responses;
using Pelbefen.Web.DTO.Settings.UIFilterDefinition;
using Pelbefen.Web.DTO.Settings.UIViewDefinition;
using Pelbefen.Web.Helpers.Generic;

namespace Pelbefen.Web.Console.Views.Shared.Components.HorizonMultiSelect
{
    public class HorizonMultiSelectViewComponent : ViewComponent
    {
        public HorizonMultiSelectViewComponent()
        {

        }
        public IViewComponentResult Invoke(IMultiSelect multiSelect)
        {
            // The report key becomes the client widget name the view uses.
            ViewBag.MultiSelectName = multiSelect.Key;
            return View(multiSelect);
        }


    }


}
