namespace Pelbefen.Domain.Entities.HelpDesk.Workflows
{
    using Domain.Entities.Forms;
    using System;
    using Domain.Entities.Common;

    public class WorkflowForm : BaseModel
    {
        public Guid FormDefinitionId { get; set; }
        public FormDefinition FormDefinition { get; set; }

        /// <summary>
        /// Defines the parameters for the form, like validations, or
        /// predefined default values.
        /// Json in string format.
        /// </summary>
        public string Parameters { get; set; }
    }
}
