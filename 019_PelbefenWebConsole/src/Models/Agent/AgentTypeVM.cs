/*
 * Agent type record with a Name labelled Type, a description, an optional system code and the
 * agents of that type.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Agent
{
    public class AgentTypeVM
    {
        public Guid Id { get; set; }

        [Display(Name = "Type")]
        public string Name { get; set; }
        public string Description { get; set; }

        public Guid? SystemCode { get; set; }

        public ICollection<AgentVM> Agent { get; set; }
    }
}
