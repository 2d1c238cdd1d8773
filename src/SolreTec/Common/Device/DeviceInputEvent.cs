namespace SolreTec.Common.Device
{
    /// <summary>
    /// One button change of one device, as a device module reports it.
    /// </summary>
    public class DeviceInputEvent
    {
        public long DeviceId;
        public ECustomInputCode CustomInputCode;
        public EButtonMode Mode;
    }
}
