/*
 * List query for one section; Required makes validation reject a request without Section.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Settings.Configuration.Queries
{
    public class GetConfigurationsListQuery : BaseListQuery
    {
        [Required] public string Section { get; set; }
    }
}
