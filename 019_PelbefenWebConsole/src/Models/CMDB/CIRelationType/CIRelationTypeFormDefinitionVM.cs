/*
 * Wraps a FormDefinitionVM for the CI relation type form definition modal. The modal starts either
 * empty or from a FormDefinitionDto. The form can be turned into a create or update command.
 */
using Pelbefen.Web.Console.Models.Core.FormDefinition;
using Pelbefen.Web.DTO.CMDB.CIRelationTypeFormDefinition.Commands;
using Pelbefen.Web.DTO.Core.FormDefinition;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.CIRelationType
{
    public class CIRelationTypeFormDefinitionVM : ModalContentVM
    {
        public FormDefinitionVM FormDefinition { get; set; }

        public CIRelationTypeFormDefinitionVM() : base("CIRelationTypeFormDefinitions/EditableCIRelationTypeFormDefinitionView")
        {
            // Starts with an empty FormDefinitionVM so that GetCreateCommand can read Name without
            // a null check.
            FormDefinition = new FormDefinitionVM();
        }
        public CIRelationTypeFormDefinitionVM(FormDefinitionDto dto) : base("CIRelationTypeFormDefinitions/EditableCIRelationTypeFormDefinitionView")
        {
            FormDefinition = new FormDefinitionVM(dto);
        }

        /// <summary>
        /// Only the name is sent on create.
        /// </summary>
        public CreateCIRelationTypeFormDefinitionCommand GetCreateCommand()
        {
            return new CreateCIRelationTypeFormDefinitionCommand()
            {
                Name = FormDefinition.Name,
            };
        }

        /// <summary>
        /// The update command also carries FormDefinition.Id, which identifies the form definition
        /// to change.
        /// </summary>
        public UpdateCIRelationTypeFormDefinitionCommand GetUpdateCommand()
        {
            return new UpdateCIRelationTypeFormDefinitionCommand()
            {
                Name = FormDefinition.Name,
                Id = FormDefinition.Id,
            };
        }
    }
}
