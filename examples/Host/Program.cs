// The host's part, as a host does it: it creates the driver through IATDriver, shows the device
// design and then the tag design, each in a form sized to it, and prints what they saved. Given a
// channel address (and a value to write) it sets the run-time properties from the saved ones,
// connects, reads, writes and reads again.
// Usage: Host.exe ["server|port|database|user|encryptedPassword|table|timeout|updateInterval" [value]]
using System;
using System.Windows.Forms;
using ATDriverInterface;

static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        IATDriver driver = new SQLCon.ATDriver();
        Show(driver.DeviceDesignControl);
        Console.WriteLine($"Device: {driver.DeviceNameDesignMode} {driver.DeviceIDDesignMode}");
        Show(driver.TagDesignControl);
        Console.WriteLine($"Tag: {driver.TagNameDesignMode} {driver.TagAddressDesignMode} {driver.TagTypeDesignMode} {driver.TagClientAccessDesignMode}");
        if (args.Length == 0 || driver.DeviceIDDesignMode == "NewID")
            return;
        driver.ChannelAddress = args[0];
        driver.DeviceID = driver.DeviceIDDesignMode;
        driver.TagAddress = driver.TagAddressDesignMode;
        driver.TagType = driver.TagTypeDesignMode;
        driver.TagClientAccess = driver.TagClientAccessDesignMode;
        bool connected = driver.Connect();
        Console.WriteLine("Connect: " + connected);
        if (!connected)
            return;
        Console.WriteLine("Read: " + driver.Read());
        if (args.Length < 2)
            return;
        Console.WriteLine("Write: " + driver.Write(args[1]));
        Console.WriteLine("Read: " + driver.Read());
    }

    static void Show(UserControl control)
    {
        using (var form = new Form { ClientSize = control.Size })
        {
            form.Controls.Add(control);
            form.ShowDialog();
        }
    }
}
