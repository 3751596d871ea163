/*
 * Creation request for a task scheduler definition: a name, a description, an enabled flag,
 * optional start and expiration dates, an EventTime, a recursion flag and optional recurrence
 * options.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.CMDB.TaskSchedulerDefinition.Commands
{
	public class CreateTaskSchedulerDefinitionCommand : CreateCommand
	{
		/// <summary>
		/// Required rejects a null, empty or whitespace name.
		/// </summary>
		[Required]
		public string Name { get; set; }
		public string? Description { get; set; }
		public bool IsEnabled { get; set; }
		public DateTime? StartDate { get; set; }
		[Required]
		public TimeSpan EventTime { get; set; }
		public DateTime? ExpirationDate { get; set; }
		public bool IsRecursive { get; set; }
		public Core.TaskSchedulerDefinition.RecurenceOptionsDto? RecurenceOptions { get; set; }
	}
}
