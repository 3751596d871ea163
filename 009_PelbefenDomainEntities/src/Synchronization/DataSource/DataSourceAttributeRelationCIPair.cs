/*
 * Holds five attribute references for one relation mapping row: source, relation type, CI type,
 * separator character and rewriting type.
 */
namespace Pelbefen.Domain.Entities.Synchronization.DataSource
{
    public class DataSourceAttributeRelationCIPair
    {
        public DataSourceAttribute SourceAttribute { get; set; }
        public DataSourceAttribute TypeOfRelation { get; set; }
        public DataSourceAttribute TypeOfCI { get; set; }
        public DataSourceAttribute SeparatorCharacter { get; set; }
        public DataSourceAttribute TypeOfRewriting { get; set; }
    }
}
