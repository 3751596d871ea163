/*
 * An event definition with an int Code, an int Module and an optional BusinessObject, linked to
 * rules through RuleEventRelationEF rows.
 */
using LinqToDB.Mapping;
using Pelbefen.Shared;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.DataAccess.Entities.Models
{
    public class EventDefinitionEF : HorizonEntityBase
    {
        /// <summary>
        /// The constructor creates RuleEventRelation as an empty set, so a new definition starts
        /// with a non-null collection.
        /// </summary>
        public EventDefinitionEF()
        {
            RuleEventRelation = new HashSet<RuleEventRelationEF>();
        }

        public int Code { get; set; }
        public string? Name { get; set; }
        public string? Description { get; set; }
        public int Module { get; set; }
        public int? BusinessObject { get; set; }

        public virtual ICollection<RuleEventRelationEF> RuleEventRelation { get; set; }
    }
}
