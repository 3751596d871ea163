/*
 * Link row joining one dictionary value to one user conditional group, with both keys required.
 * Several rows let a value belong to many groups and a group hold many values.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using LinqToDB.Mapping;
using Pelbefen.DataAccess.Entities.Models.Dictionaries;
using Pelbefen.Shared;

namespace Pelbefen.DataAccess.Entities.Models
{
    public class DictionaryValueUserConditionalGroupEF : HorizonEntityBase
    {
        public Guid DictionaryValueId { get; set; }
        public Guid UserConditionalGroupId { get; set; }
        public virtual DictionaryValueEF DictionaryValue { get; set; }
        public virtual UserConditionalGroupEF UserConditionalGroup { get; set; }

    }
}
