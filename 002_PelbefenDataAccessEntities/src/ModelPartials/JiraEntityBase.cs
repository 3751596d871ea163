using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.DataAccess.Entities.ModelPartials
{
    public class JiraEntityBase : HorizonEntityBase
    {
        /// <summary>
        /// Nullable, so a record can be stored without a tracker link.
        /// </summary>
        public string? JiraId { get; set; }
    }
}
