/*
 * Flat view model copied field by field from UserGroupListInLineDto. The parameterless constructor
 * leaves every field at its default for binding.
 */
using System;
using Pelbefen.Web.DTO.Core.UserGroup;

namespace Pelbefen.Web.Console.Models.Core.UserGroup;

public class UserGroupListInLineVM
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string DisplayName { get; set; }
    public string DisplayValue { get; set; }

    public UserGroupListInLineVM()
    {
    }
    /// <summary>
    /// The dto must be non-null; its four values are copied as they are.
    /// </summary>
    public UserGroupListInLineVM(UserGroupListInLineDto dto)
    {
        Id = dto.Id;
        Name = dto.Name;
        DisplayName = dto.DisplayName;
        DisplayValue = dto.DisplayValue;
    }
}
