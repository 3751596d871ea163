/*
 * Holds an issue type's id, translated name and icon for display, either left empty or copied from
 * an IssueTypeDto.
 */
using Pelbefen.Web.DTO.HelpDesk.IssueType;
using System;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueType;

public class IssueTypeDisplayVM
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string Icon { get; set; }
    public IssueTypeDisplayVM()
    {
        
    }
    public IssueTypeDisplayVM(IssueTypeDto dto)
    {
        this.Id = dto.Id;
        this.Name = dto.NameTranslated;
        this.Icon = dto.Icon;
    }
}
