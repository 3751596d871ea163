/*
 * Update request for a task scheduler definition, keyed by the inherited Id. It has the same
 * fields as creation, but Name and EventTime carry no Required attribute here.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.TaskSchedulerDefinition.Commands
{
	public class UpdateTaskSchedulerDefinitionCommand : UpdateCommand
	{
		public string Name { get; set; }
		public string? Description { get; set; }
		public bool IsEnabled { get; set; }
		public DateTime? StartDate { get; set; }
		public TimeSpan EventTime { get; set; }
		public DateTime? ExpirationDate { get; set; }
		public bool IsRecursive { get; set; }
		public Core.TaskSchedulerDefinition.RecurenceOptionsDto? RecurenceOptions { get; set; }
	}
}
