/*
 * Copies a MobileDeviceTaskDto into a view model for display. It keeps Parameters and Result as
 * raw strings and resolves the requester's name.
 */
using System;
using Pelbefen.Web.DTO.AgentsInventory;

namespace Pelbefen.Web.Console.Models.AgentInventory.MobileAgentTasks
{
    public class MobileAgentTaskVM
    {
        public Guid? Id { get; set; }

        public int TaskType { get; set; }

        public int Status { get; set; }

        public string Parameters { get; set; }

        public string Result { get; set; }

        public DateTime CreatedDate { get; set; }

        public Guid? RequestedById { get; set; }

        public string RequestedByFullName { get; set; }

        public MobileAgentTaskVM(MobileDeviceTaskDto task)
        {
            this.Id = task.Id;
            this.TaskType = task.TaskType;
            this.Status = task.Status;
            this.Parameters = task.Parameters;
            this.Result = task.Result;
            this.CreatedDate = task.CreatedDate;
            this.RequestedById = task.RequestedById;
            // RequestedBy is only dereferenced when RequestedById has a value, so it must be
            // loaded in that case. With no requester, the name is an empty string.
            this.RequestedByFullName = task.RequestedById.HasValue ? task.RequestedBy.FullName : "";
        }
    }
}
