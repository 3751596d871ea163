/*
 * Entity contract giving each implementer a settable Guid Id, typed through IIdentifiable<Guid>.
 */
using Pelbefen.Utilities.Others;

namespace Pelbefen.DataAccess.Entities.Models;

public interface IEntityBase : IIdentifiable<Guid> {
    Guid Id { get; set; }
}
