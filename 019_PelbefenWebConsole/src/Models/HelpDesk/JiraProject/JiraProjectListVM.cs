/*
 * List row for a project: a non-nullable Guid, a project id string, a key and a name.
 */
using System;

namespace Pelbefen.Web.Console.Models.HelpDesk.JiraProject
{
    public class JiraProjectListVM
	{
		public Guid Id { get; set; }
		public string ProjectId { get; set; }
		public string Key { get; set; }
		public string Name { get; set; }

		public JiraProjectListVM() : base()
		{
		}

	}
}
