/*
 * Adds to the shared AutoMapper profile a mapping from file resource DTOs to file resource view
 * models.
 */
using AutoMapper;
using Pelbefen.Web.DTO.Core.FileResource;
using Pelbefen.Web.Console.Models.Others;

namespace Pelbefen.Web.Console.Helpers
{
    public partial class AutoMapProfile : Profile
    {
        /// <summary>
        /// Auto Map for Others objects
        /// </summary>
        void MapOthersObjects()
        {
            // No member rules are given, so AutoMapper pairs properties by matching names.
            CreateMap<FileResourceDto, FileResourceVM>();
        }
    }
}
