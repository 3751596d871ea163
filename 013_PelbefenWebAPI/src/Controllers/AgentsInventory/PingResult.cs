namespace Pelbefen.Web.API.Controllers.AgentsInventory
{
    /// <summary>
    /// Reply body of the Android agent ping and inventory calls: the id the handler returned, or
    /// null when it returned none.
    /// </summary>
    public class PingResult<T>
    {
        public PingResult(T id)
        {
            Id = id;
        }

        public T Id { get; }
    }
}
