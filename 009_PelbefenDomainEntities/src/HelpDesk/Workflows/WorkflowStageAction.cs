namespace Pelbefen.Domain.Entities.HelpDesk.Workflows
{
    using Domain.Entities.Users;
    using Domain.Entities.HelpDesk;
    using Domain.Entities.Common;

    /// <summary>
    /// Workflow actions are the configured actions that can take place inside a stage, the basic example,
    /// inside a service order stage "Scheduled", you could get actions like "Send email".
    /// </summary>
    public class WorkflowStageAction : BaseModel
    {
        /// <summary>
        /// Indicates in which order to execute the workflow action, in order to determine which should start first if
        /// they have the same stage.
        /// </summary>
        public int OrderIndex { get; set; }

        /// <summary>
        /// Indicates whether this action should be run automatically, or it requires the inteeration of a user.
        /// </summary>
        public bool IsAutomatic { get; set; }

        /// <summary>
        /// Should the approval be assigned to only the only authenticated person?
        /// </summary>
        public bool OnlyForAgent { get; set; }

        /// <summary>
        /// List of person Ids who can approve or reject the workflow.
        /// JSON string of params.
        /// </summary>
        public string Parameters { get; set; }
    }
}
