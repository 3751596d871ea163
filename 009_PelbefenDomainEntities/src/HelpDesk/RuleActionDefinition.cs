/*
 * Describes a runnable rule action by code, name, parameter text, module and optional business
 * object. Flags record whether it returns a result and whether it is repeated after errors.
 */
using Pelbefen.Domain.Entities.Common;
using System;


namespace Pelbefen.Domain.Entities.HelpDesk
{
	public class RuleActionDefinition : BaseModel
	{
		public int ActionCode { get; set; }
		public string Name { get; set; }
		public string Parameters { get; set; }
		public string Description { get; set; }
		public int Module { get; set; }
		public int? BusinessObject { get; set; }
		public bool WithResult { get; set; }
		public bool RepeatInErrorCase { get; set; }
        public Guid? SystemActionCode { get; set; }		
	}
}
