/*
 * Holds one scheduled agent task row for display. It is filled only from an
 * AgentTaskScheduledInlineDto, and its Display attributes give the labels for the create date, the
 * scheduled execution date and the error.
 */
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.AgentTaskScheduled;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AgentInventory.AgentTaskScheduled
{
    public class AgentTaskScheduledInlineVM
    {
        public Guid Id { get; set; }

        [Display(Name = "Create date")]
        public DateTime CreateDate { get; set; }

        [Display(Name = "Scheduled execution date")]
        public DateTime ScheduledExecutionDate { get; set; }

        public Pelbefen.Shared.AgentTaskScheduledStatus Status { get; set; }

        [Display(Name = "Error")]
        public string Error { get; set; }

        public string AgentTaskPathName { get; set; }

        public Guid AgentTaskPathId { get; set; }

        /// <summary>
        /// This is the type's only constructor, so an instance can be built only from a DTO, and
        /// dto must not be null because its members are read directly. Each value is copied one to
        /// one with no conversion, including Status and the task path name and id.
        /// </summary>
        public AgentTaskScheduledInlineVM(AgentTaskScheduledInlineDto dto)
        {
            this.Id = dto.Id;
            this.CreateDate = dto.CreateDate;
            this.ScheduledExecutionDate = dto.ScheduledExecutionDate;
            this.Status = dto.Status;
            this.Error = dto.Error;
            this.AgentTaskPathName = dto.AgentTaskPathName;
            this.AgentTaskPathId = dto.AgentTaskPathId;
        }
    }
}
