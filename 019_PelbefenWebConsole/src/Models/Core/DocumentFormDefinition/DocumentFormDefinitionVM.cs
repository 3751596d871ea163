/*
 * View model for a modal that links one form definition to a set of document types, passing its
 * editor view path to the modal base. The chosen document type ids and the form definition are
 * turned into create or update commands. Both builders read FormDefinition.Name, so FormDefinition
 * must be set before either is called.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared.Helpdesk;

using Pelbefen.Web.Console.Models.Core.DocumentType;
using Pelbefen.Web.Console.Models.Core.FormDefinition;
using Pelbefen.Web.DTO.Core.DocumentFormDefinition.Commands;
using Pelbefen.Web.DTO.Core.FormDefinition;

namespace Pelbefen.Web.Console.Models.Core.DocumentFormDefinition;

public class DocumentFormDefinitionVM : ModalContentVM
{
    [Display(Name = "Document types")]
    [Required(ErrorMessage = "Document types is required!")]
    public List<Guid> DocumentTypeIds { get; set; }

    public Guid FormDefinitionId { get; set; }
    public FormDefinitionVM FormDefinition { get; set; }
    
    public DocumentFormDefinitionVM()
         : base("DocumentFormDefinitions/EditableDocumentFormDefinitionView")
     {
     }

    public CreateDocumentFormDefinitionCommand GetCreateCommand()
    {
        return new CreateDocumentFormDefinitionCommand
        {
            DocumentTypeIds = DocumentTypeIds,
            FormDefinitionName = this.FormDefinition.Name,
        };
    }
    
    /// <summary>
    /// Differs from the create command only by also carrying FormDefinitionId; the same list
    /// instance of document type ids is assigned, not a copy.
    /// </summary>
    public UpdateDocumentFormDefinitionCommand GetUpdateCommand()
    {
        return new UpdateDocumentFormDefinitionCommand()
       {
           DocumentTypeIds = DocumentTypeIds,
           FormDefinitionName = this.FormDefinition.Name,
           FormDefinitionId = FormDefinitionId,
       };
    }
}
