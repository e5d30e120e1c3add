/*
 * Holds a device number and a server time, both freely settable.
 */
namespace Zalvotia.Ics.HighFormwork.Records.Dtos;

public class HighFormworkRecordEto
{
    public string DeviceNo { get; set; }
    public DateTime ServerTime { get; set; }
}
