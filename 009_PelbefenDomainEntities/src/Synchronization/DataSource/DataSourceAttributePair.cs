/*
 * Groups a source, a destination and an additional attribute; any of the three may be left null.
 */
namespace Pelbefen.Domain.Entities.Synchronization.DataSource
{
    public class DataSourceAttributePair
    {
        public DataSourceAttribute SourceAttribute { get; set; }
        public DataSourceAttribute DestinationAttribute { get; set; }
        public DataSourceAttribute AdditionalAttribute { get; set; }
    }
}
