/*
 * Typed view of the signature stamp position kept as JSON in ProtocolDefinition. The string
 * constructor parses it with Newtonsoft.Json and ToString writes it back, so the two round-trip.
 */
using Newtonsoft.Json;

namespace Pelbefen.Domain.Entities.AssetManagement.Protocols;

public class ProtocolParameters
{
    public float? SignatureStampPositionX { get; set; }
    public float? SignatureStampPositionY { get; set; }

    public ProtocolParameters()
    {
    }

    /// <summary>
    /// Null or empty input leaves both coordinates null, as do missing keys and JSON that
    /// deserializes to null; malformed JSON throws from the deserializer.
    /// </summary>
    public ProtocolParameters(string protocolParameters)
    {
        if (!string.IsNullOrEmpty(protocolParameters))
        {
            var parsedResult = JsonConvert.DeserializeObject<ProtocolParameters>(protocolParameters);

            if (parsedResult != null)
            {
                SignatureStampPositionX = parsedResult.SignatureStampPositionX;
                SignatureStampPositionY = parsedResult.SignatureStampPositionY;
            }
        }
    }

    /// <summary>
    /// Null coordinates are written as JSON nulls, which the string constructor reads back as null.
    /// </summary>
    public override string ToString()
    {
        return JsonConvert.SerializeObject(this);
    }
}
