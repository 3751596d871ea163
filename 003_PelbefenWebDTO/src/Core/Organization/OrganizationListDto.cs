/*
 * Slim organization projection holding only Id and Name, for lists that need nothing more.
 */
using Pelbefen.Web.DTO.Common;
using System;

namespace Pelbefen.Web.DTO.Core.Organization
{
  public class OrganizationListDto : BaseDto
  {
    public Guid Id { get; set; }
    public string Name { get; set; }
   
  }
}
