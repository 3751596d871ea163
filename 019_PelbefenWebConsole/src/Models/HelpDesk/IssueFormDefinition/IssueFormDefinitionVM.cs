/*
 * Wraps a FormDefinitionVM in a modal view model tied to the editable issue form definition view,
 * and turns it into create or update commands. Both constructors pass the same view path to the
 * base and set FormDefinition, either empty or built from a DTO, before either command builder
 * reads it.
 */
using Pelbefen.Web.Console.Models.Core.FormDefinition;
using Pelbefen.Web.DTO.Core.FormDefinition;
using Pelbefen.Web.DTO.HelpDesk.IssueFormDefinition.Commands;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueFormDefinition
{
    public class IssueFormDefinitionVM : ModalContentVM
    {
        public FormDefinitionVM FormDefinition { get; set; }

        public IssueFormDefinitionVM() : base("HelpdeskFormDefinitions/EditableIssueFormDefinitionView")
        {
            FormDefinition = new FormDefinitionVM();
        }

        public IssueFormDefinitionVM(FormDefinitionDto dto) : base("HelpdeskFormDefinitions/EditableIssueFormDefinitionView")
        {
            FormDefinition = new FormDefinitionVM(dto);
        }

        /// <summary>
        /// The create command has no Id. It maps FormDefinition.Type to FormType and copies Agent,
        /// User, IsWorkflowForm and Name, so it throws if FormDefinition has been set to null.
        /// </summary>
        public CreateIssueFormDefinitionCommand GetCreateIssueFormDefinitionCommand()
        {
            return new CreateIssueFormDefinitionCommand()
            {
                Agent = FormDefinition.Agent,
                User = FormDefinition.User,
                FormType = FormDefinition.Type,
                IsWorkflowForm = FormDefinition.IsWorkflowForm,
                Name = FormDefinition.Name,
            };
        }

        /// <summary>
        /// The update command carries the same fields as the create command plus Id, so a field
        /// added to one builder should also be added to the other.
        /// </summary>
        public UpdateIssueFormDefinitionCommand GetUpdateIssueFormDefinitionCommand()
        {
            return new UpdateIssueFormDefinitionCommand()
            {
                Id = FormDefinition.Id,
                Agent = FormDefinition.Agent,
                User = FormDefinition.User,
                Name = FormDefinition.Name,
                FormType = FormDefinition.Type,
                IsWorkflowForm = FormDefinition.IsWorkflowForm,
            };
        }
    }
}
