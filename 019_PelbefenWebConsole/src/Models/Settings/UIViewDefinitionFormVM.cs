/*
 * Modal wrapper that passes one view definition to the UIViewDefinitions/UIViewDefinitionFormView
 * view.
 */
using Pelbefen.Web.Console.Models.CMDB;
using Pelbefen.Web.DTO.Settings.UIViewDefinition;
using System;
using System.Text.Json;

namespace Pelbefen.Web.Console.Models.Settings
{
    public class UIViewDefinitionFormVM : ModalContentVM
    {
        public UIViewDefinitionFormVM() : base("UIViewDefinitions/UIViewDefinitionFormView")
        {

        }
        public UIViewDefinitionVM UIViewDefinition { get; set; }
    }
}
