/*
 * Stores a Jira project's name, key and a Disabled flag, with no behaviour.
 */
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.HelpDesk
{
	public class JiraProject : JiraBaseModel
	{
		public string Name { get; set; }
		public string Key { get; set; }
		public bool Disabled { get; set; }
	}
}
