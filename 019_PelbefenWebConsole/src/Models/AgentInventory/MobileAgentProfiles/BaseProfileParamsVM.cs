/*
 * Shared base for the mobile device profile form models. It holds the id, name and description
 * that every profile has, passes one fixed modal view path to ModalContentVM, and requires each
 * subclass to report its ProfileType.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.Console.Helpers;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceProfile;

namespace Pelbefen.Web.Console.Models.AgentInventory.MobileAgentProfiles
{
    /// <summary>
    /// Abstract types cannot be created by the default model binder, so binding goes through
    /// AbstractModelBinder.
    /// </summary>
    [ModelBinder(typeof(AbstractModelBinder))]
    public abstract class BaseProfileParamsVM : ModalContentVM
    {
        public Guid? Id { get; set; }


        [Display(Name = "Name")]
        [Required(ErrorMessage = "Name is required!")]
        [MaxLength(255, ErrorMessage = "Name shouldn't have more than 255 characters!")]
        public string Name { get; set; }


        [Display(Name = "Description")]
        [MaxLength(1024, ErrorMessage = "Description shouldn't have more than 1024 characters!")]
        public string Description { get; set; }

        /// <summary>
        /// Returns the full runtime type name, e.g.
        /// Pelbefen.Web.Console.Models.AgentInventory.MobileAgentProfiles.APNProfileParamsVM for an
        /// APN profile.
        /// </summary>
        public string Type
        {
            get
            {
                return this.GetType().ToString();
            }
        }

        public BaseProfileParamsVM() : base("MobileDeviceProfiles/EditableProfileView")
        {
        }

        public abstract int ProfileType { get; }
    }
}
