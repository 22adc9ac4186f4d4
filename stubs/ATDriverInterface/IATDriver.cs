// Stand-in for the host's contract assembly ATDriverInterface, which can't be had: the one
// interface through which the host creates and drives a plug-in, holding only the members that
// the host's code (examples/Host) calls.
using System.Windows.Forms;

namespace ATDriverInterface
{
    public interface IATDriver
    {
        UserControl DeviceDesignControl { get; }
        UserControl TagDesignControl { get; }
        string DeviceNameDesignMode { get; }
        string DeviceIDDesignMode { get; }
        string TagNameDesignMode { get; }
        string TagAddressDesignMode { get; }
        string TagTypeDesignMode { get; }
        string TagClientAccessDesignMode { get; }
        string ChannelAddress { get; set; }
        string DeviceID { get; set; }
        string TagAddress { get; set; }
        string TagType { get; set; }
        string TagClientAccess { get; set; }
        bool Connect();
        string Read();
        bool Write(string value);
    }
}
