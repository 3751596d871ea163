/*
 * Joins a form definition to an issue type and issue category (through IssueCageoryId), with Agent
 * and User flags. All three Guid keys are non-nullable, so every row needs all of them.
 */
using System;

#nullable disable
namespace Pelbefen.DataAccess.Entities.Models
{
    public partial class IssueFormDefinitionEF : HorizonEntityBase
    {
        public IssueFormDefinitionEF()
        {
        }
              
        public Guid IssueTypeId { get; set; }
        public Guid IssueCageoryId { get; set; }        
        public Guid FormDefinitionId { get; set; }
        public bool Agent { get; set; }
        public bool User { get; set; }
        public FormDefinitionEF FormDefinition { get; set; }
        public IssueTypeEF IssueType { get; set; }
        public IssueCategoryEF IssueCategory { get; set; }
    }
}
