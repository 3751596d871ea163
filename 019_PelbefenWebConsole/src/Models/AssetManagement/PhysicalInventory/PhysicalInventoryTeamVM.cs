/*
 * Holds a physical inventory team for the editable team modal: its name, its members both as
 * display records and as ids, and a newline-joined member list for display. The dto constructor is
 * the only code here that fills Workers.
 */
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.CMDB.PhysicalInventory;
using System.ComponentModel.DataAnnotations;
using AutoMapper;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.Console.Models.AssetManagement.PhysicalInventory
{
    public class PhysicalInventoryTeamVM : ModalContentVM
    {
        public Guid? Id { get; set; }

        [Display(Name = nameof(PelbefenResources.Name))]
        [Required(ErrorMessage = "Name is required!")]
        public string Name { get; set; }

        [Display(Name = nameof(PelbefenResources.Members))]
        [Required(ErrorMessage = "Members are required!")]
        private List<PersonListVM> Workers;

        [Display(Name = nameof(PelbefenResources.Members))]
        [Required(ErrorMessage = "Members are required!")]
        public List<Guid> WorkerIds { get; set; }

        [Display(Name = nameof(PelbefenResources.Members))]
        public string WorkersFormatted
        {
            get
            {
                if (Workers == null)
                {
                    return "";
                }
                return string.Join("\n", Workers.Select(x => x.DisplayValue));
            }
        }

        public PhysicalInventoryTeamVM()
            : base("PhysicalInventory/EditablePhysicalInventoryTeamView")
        { }

        public PhysicalInventoryTeamVM(PhysicalInventoryTeamDefinitionDto dto)
            : base("PhysicalInventory/EditablePhysicalInventoryTeamView")
        {
            Id = dto.Id;
            Name = dto.Name;

            // When the dto has no worker list, both Workers and WorkerIds stay null instead of
            // empty. Otherwise both lists are built in the same order from the same dto entries.
            if (dto.Workers != null)
            {
                Workers = new(dto.Workers.Select(x => new PersonListVM(x)));
                WorkerIds = new(dto.Workers.Select(x => x.Id));
            }
        }
    }
}
