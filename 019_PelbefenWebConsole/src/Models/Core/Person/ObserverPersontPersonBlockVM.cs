/*
 * Block model listing observer persons and whether the block is active.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.DTO.Core.Person;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.Person
{
    public class ObserverPersontPersonBlockVM
    {
        public bool IsActive { get; set; }

        public List<PersonVM> Observers { get; set; }
    }
}
