namespace Pelbefen.Domain.Entities.HelpDesk.Workflows
{
    using Domain.Entities.CMDB.Attributes;
    using Domain.Entities.Common;
    using Pelbefen.Shared;
    using Pelbefen.Shared.Reports;
    using System.Collections.Generic;

    public class Workflow : BaseModel, INameable, INamed
    {
        public string Name { get; set; }

        public bool IsActive { get; set; }

        /// <summary>
        /// Removed is a plain flag here, unlike the dated soft delete on WorkflowNode.
        /// </summary>
        public bool Removed { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// This list may be null when conditions are not loaded.
        /// </summary>
        public List<WorkflowCondition> WorkflowConditions { get; set; }

        public string Layout { get; set; }

        /// <summary>
        /// Indicates whether the service associated with the workflow should be
        /// when the associated issue goes through the stage actions.
        ///
        /// Example: A service order, once confirmed, should be considered as
        /// the workflow that produced it has reached the end of its stage actions.
        /// </summary>
        public bool IsIssueServiceByWorkflowStageActions { get; set; }

        /// <summary>
        /// Define the parameters of the automatic workflow, as the date
        /// time at which the workflow should run.
        /// </summary>
        public string Parameters { get; set; }

        public string GetName(LanguageCode languageCode)
        {
            // The language code is ignored; Name has a single untranslated value.
            return this.Name;
        }
    }
}
