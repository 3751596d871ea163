namespace Pelbefen.Domain.Entities.HelpDesk.Workflows
{
    using Domain.Entities.Users;
    using Domain.Entities.HelpDesk;
    using Domain.Entities.Common;

    public class WorkflowApproval : BaseModel
    {
        /// <summary>
        /// List of people who can approve or reject the workflow. If empty, anyone can approve or reject
        /// </summary>
        public string Parameters { get; set; }
    }
}
