/*
 * A form definition with its name, default flag, and module, business object, type and alignment
 * held as plain integers. It also has a workflow flag, Agent and User flags, and lists of the
 * issue and document form definitions linked to it.
 */
using System;
using System.Collections.Generic;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.DocumentFormDefinition;
using Pelbefen.Web.DTO.HelpDesk.IssueFormDefinition;

namespace Pelbefen.Web.DTO.Core.FormDefinition
{
    public class FormDefinitionDto : BaseDto
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public bool Default { get; set; }
        public int Module { get; set; }
        public int BusinessObject { get; set; }
        public Guid? SystemFormCode { get; set; }
        public bool IsWorkflowForm { get; set; }
        public bool Agent { get; set; }
        public bool User { get; set; }
        public int Type { get; set; }
        public int AttributeAlignmentType { get; set; }
        public List<IssueFormDefinitionDto> IssueFormDefinition { get; set; }
        public List<DocumentFormDefinitionDto> DocumentFormDefinition { get; set; }
    }
}
