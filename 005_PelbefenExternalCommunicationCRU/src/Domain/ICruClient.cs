/*
 * Exposes the agreement operations through the single Agreements client property.
 */
namespace Pelbefen.ExternalCommunication.CRU.Domain;

public interface ICruClient
{
    IAgreementsClient Agreements { get; }
}
