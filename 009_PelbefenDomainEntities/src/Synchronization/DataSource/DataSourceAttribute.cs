/*
 * A string Id and Name describing one data source attribute.
 */
namespace Pelbefen.Domain.Entities.Synchronization.DataSource
{
    public class DataSourceAttribute
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }
}
