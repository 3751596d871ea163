/*
 * Modal view model for editing a form definition's optional id and name. Both constructors hand
 * the same view path to ModalContentVM, so either way the modal renders the
 * EditableFormDefinitionView.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.FormDefinition
{
    public class EdditableFormDefinitionVM : ModalContentVM
    {
        public Guid? Id { get; set; }

        [Display(Name = "Name")]
        public string Name { get; set; }

        public EdditableFormDefinitionVM() : base("FormDefinitions/EditableFormDefinitionView")
        {
        }


        public EdditableFormDefinitionVM(DTO.Core.FormDefinition.FormDefinitionDto form) : base("FormDefinitions/EditableFormDefinitionView")
        {
        }
    }
}
