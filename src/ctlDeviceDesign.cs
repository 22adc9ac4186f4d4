/*
 * Lets the user edit a driver's design-mode device name and its pipe-delimited device ID string.
 * On load, the protocol combo is filled from the text GetDescription gives each Protocol value,
 * and a saved ID string is split back into address, protocol and three info fields. Picking a
 * protocol relabels and shows or hides the three info boxes. Those label texts then decide which
 * checks the OK handler runs before it writes the name and the rebuilt ID string back to the
 * driver and disposes the parent. Enter runs the same path as the button; Escape disposes the
 * parent without saving.
 */
using ATDriverInterface;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
namespace SQLCon
{
    public partial class ctlDeviceDesign : UserControl
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used; that constructor also never
        /// attaches the Load handler, so the driver is never read there.
        /// </summary>
        private ATDriver driver = null;
        /// <summary>
        /// Maps each combo entry back to its enum value; keyed by description, so two values with
        /// the same description would leave only the later one.
        /// </summary>
        Dictionary<string, Protocol> protocolDictionary = new Dictionary<string, Protocol>();
        /// <summary>
        /// Description list in enum order, used as the combo's data source.
        /// </summary>
        List<string> protocolSource = new List<string>();
        public ctlDeviceDesign()
        {
            // Only builds the child controls: no Load or key handlers are attached, so the fields
            // stay empty and Enter or Escape do nothing.
            InitializeComponent();
        }
        public ctlDeviceDesign(ATDriver driver)
        {
            InitializeComponent();
            this.driver = driver;
            this.Load += CtlDeviceDesign_Load;
            this.KeyPress += CtlDeviceDesign_KeyPress;
            // A UserControl gets no key press while a child has focus, so the children pass theirs on.
            foreach (Control control in new Control[] { txbDeviceName, txbDeviceAddress, cobProtocol, btnOk, txbDeviceInfor1, txbDeviceInfor2, txbDeviceInfor3 })
                control.KeyPress += CtlDeviceDesign_KeyPress;
        }

        /// <summary>
        /// Enter validates and saves exactly as a click on Ok would; Escape disposes the parent,
        /// which drops any unsaved edits.
        /// </summary>
        private void CtlDeviceDesign_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Enter)
                btnOk_Click(btnOk, EventArgs.Empty);
            else if (e.KeyChar == (char)Keys.Escape)
                this.Parent.Dispose();
        }

        private void CtlDeviceDesign_Load(object sender, EventArgs e)
        {
            // Attached before DataSource is set, because binding the list selects its first item
            // and that selection must already lay out the info boxes.
            cobProtocol.SelectedValueChanged += CobProtocol_SelectedValueChanged;
            // The dictionary is filled before binding, since the selection handler looks the
            // selected description up in it.
            foreach (Protocol protocol in Enum.GetValues(typeof(Protocol)))
            {
                string description = protocol.GetDescription();
                protocolSource.Add(description);
                protocolDictionary[description] = protocol;
            }
            cobProtocol.DataSource = protocolSource;
            txbDeviceName.Text = driver.DeviceNameDesignMode;
            // "NewID" marks a device with no saved ID string; the fields then keep the first
            // protocol's layout and are left empty.
            if (driver.DeviceIDDesignMode != "NewID")
            {
                // Expects the layout that btnOk_Click writes,
                // "address|ProtocolName|info1|info2|info3|". For example, "5|MBRTU|7|||" splits
                // into "5", "MBRTU", "7", "", "" and a trailing "". Indexes up to 4 are read, so
                // the string must hold at least five parts.
                string[] sqlSource = driver.DeviceIDDesignMode.Split('|');
                txbDeviceAddress.Text = sqlSource[0];
                // Parses the enum name, not the description; if parsing fails, result keeps its
                // default, the value whose underlying number is zero.
                Enum.TryParse(sqlSource[1], out Protocol result);
                // Setting SelectedItem fires SelectedValueChanged, which clears all three info
                // boxes, so they are filled only after this line.
                cobProtocol.SelectedItem = result.GetDescription();
                txbDeviceInfor1.Text = driver.DeviceIDDesignMode.Split('|')[2];
                txbDeviceInfor2.Text = driver.DeviceIDDesignMode.Split('|')[3];
                txbDeviceInfor3.Text = driver.DeviceIDDesignMode.Split('|')[4];
            }
        }
        /// <summary>
        /// The label texts set here are what btnOk_Click compares to choose its checks, so a
        /// renamed label text changes validation. A label left as "" means its box is skipped when
        /// saving.
        /// </summary>
        private void CobProtocol_SelectedValueChanged(object sender, EventArgs e)
        {
            // Resetting first means a protocol that uses fewer fields leaves no old label or value
            // behind, and hidden boxes are saved as empty fields.
            lbDeviceInfor1.Text = "";
            lbDeviceInfor2.Text = "";
            lbDeviceInfor3.Text = "";
            txbDeviceInfor1.Clear();
            txbDeviceInfor2.Clear();
            txbDeviceInfor3.Clear();
            // SelectedItem is null when the combo has no selection; then all three boxes are
            // hidden.
            if (cobProtocol.SelectedItem != null)
            {
                // Labels stay visible in every case; only the text boxes are shown or hidden, so
                // an unused label just shows empty text.
                switch (protocolDictionary[cobProtocol.SelectedItem.ToString()])
                {
                    case Protocol.S7Ethernet:
                        lbDeviceInfor1.Text = "Ip Address";
                        lbDeviceInfor2.Text = "Port";
                        txbDeviceInfor1.Visible = true;
                        txbDeviceInfor2.Visible = true;
                        txbDeviceInfor3.Visible = false;
                        break;
                    case Protocol.MBRTU:
                        lbDeviceInfor1.Text = "Device Id";
                        txbDeviceInfor1.Visible = true;
                        txbDeviceInfor2.Visible = false;
                        txbDeviceInfor3.Visible = false;
                        break;
                    case Protocol.MBTCP:
                        lbDeviceInfor1.Text = "Ip Address";
                        lbDeviceInfor2.Text = "Port";
                        lbDeviceInfor3.Text = "Device Id";
                        txbDeviceInfor1.Visible = true;
                        txbDeviceInfor2.Visible = true;
                        txbDeviceInfor3.Visible = true;
                        break;
                    case Protocol.BACnetIP:
                        lbDeviceInfor1.Text = "Ip Address";
                        lbDeviceInfor2.Text = "Port";
                        lbDeviceInfor3.Text = "Device Id";
                        txbDeviceInfor1.Visible = true;
                        txbDeviceInfor2.Visible = true;
                        txbDeviceInfor3.Visible = true;
                        break;
                    case Protocol.BACnetMSTP:
                        lbDeviceInfor1.Text = "Mac Id";
                        lbDeviceInfor2.Text = "Device Id";
                        txbDeviceInfor1.Visible = true;
                        txbDeviceInfor2.Visible = true;
                        txbDeviceInfor3.Visible = false;
                        break;
                    case Protocol.OmronHostLink:
                        lbDeviceInfor1.Text = "Device Id";
                        txbDeviceInfor1.Visible = true;
                        txbDeviceInfor2.Visible = false;
                        txbDeviceInfor3.Visible = false;
                        break;
                    case Protocol.OmronFINSIP:
                        lbDeviceInfor1.Text = "Ip Address";
                        lbDeviceInfor2.Text = "Port";
                        lbDeviceInfor3.Text = "Device Id";
                        txbDeviceInfor1.Visible = true;
                        txbDeviceInfor2.Visible = true;
                        txbDeviceInfor3.Visible = true;
                        break;
                    case Protocol.DeltaDVPSerial:
                        lbDeviceInfor1.Text = "Device Id";
                        txbDeviceInfor1.Visible = true;
                        txbDeviceInfor2.Visible = false;
                        txbDeviceInfor3.Visible = false;
                        break;
                    case Protocol.DeltaDVPIP:
                        lbDeviceInfor1.Text = "Ip Address";
                        lbDeviceInfor2.Text = "Port";
                        lbDeviceInfor3.Text = "Device Id";
                        txbDeviceInfor1.Visible = true;
                        txbDeviceInfor2.Visible = true;
                        txbDeviceInfor3.Visible = true;
                        break;
                    case Protocol.HMIEmko:
                        lbDeviceInfor1.Text = "Ip Address";
                        txbDeviceInfor1.Visible = true;
                        txbDeviceInfor2.Visible = false;
                        txbDeviceInfor3.Visible = false;
                        break;
                    // An unlisted protocol gets empty labels and keeps whatever box visibility was
                    // set before.
                    default:
                        break;
                }
            }
            else
            {
                txbDeviceInfor1.Visible = false;
                txbDeviceInfor2.Visible = false;
                txbDeviceInfor3.Visible = false;
            }
        }
        /// <summary>
        /// Checks run in this order: name, address, protocol, then the info boxes as their labels
        /// dictate. The first failure shows a warning, focuses the box where one applies, and
        /// returns without saving anything.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(txbDeviceName.Text))
                {
                    MessageBox.Show("The device name can't be empty.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                if (string.IsNullOrWhiteSpace(txbDeviceAddress.Text))
                {
                    MessageBox.Show("The Device Address can't be empty.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // SelectedIndex is -1 when nothing is selected, so this guards the dictionary
                // lookup below.
                if (cobProtocol.SelectedIndex < 0)
                {
                    MessageBox.Show("The Protocol can't be empty.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                Protocol protocol = protocolDictionary[cobProtocol.SelectedItem.ToString()];
                // 255 is the Device Id limit for every protocol not listed below; for example,
                // MBRTU or MBTCP accept up to 255.
                int idMaxValue = 255;
                // Used only for the BACnetMSTP "Mac Id" field.
                int macIdMaxValue = 127;
                switch (protocol)
                {
                    // Example: under BACnetMSTP, a Mac Id of 200 fails against 127, while a Device
                    // Id of 200 in the second box passes against 4194302.
                    case Protocol.BACnetIP:
                    case Protocol.BACnetMSTP:
                        idMaxValue = 4194302;
                        break;
                    case Protocol.OmronFINSIP:
                    case Protocol.DeltaDVPIP:
                        idMaxValue = 999999999;
                        break;
                    case Protocol.HMIEmko:
                    default:
                        break;
                }
                // Each info box is checked by what its label currently says, not by protocol, so
                // the same rule covers every protocol that uses that label.
                if (lbDeviceInfor1.Text == "Ip Address")
                {
                    if (!txbDeviceInfor1.Text.IsIpAddress())
                    {
                        MessageBox.Show("The IP Address was not in IPV4 format.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        txbDeviceInfor1.Focus();
                        return;
                    }
                }
                else if (lbDeviceInfor1.Text == "Device Id")
                {
                    // uint.TryParse rejects empty text, signs and non-digits, so a negative or
                    // blank Device Id stops here.
                    if (!uint.TryParse(txbDeviceInfor1.Text, out uint output))
                    {
                        MessageBox.Show("The Device Id must is a number.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        txbDeviceInfor1.Focus();
                        return;
                    }
                    else if (output > idMaxValue)
                    {
                        MessageBox.Show($"The Device Id must is in range from 1 to {idMaxValue}.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        txbDeviceInfor1.Focus();
                        return;
                    }
                }
                else if (lbDeviceInfor1.Text == "Mac Id")
                {
                    if (!uint.TryParse(txbDeviceInfor1.Text, out uint output))
                    {
                        MessageBox.Show("The Mac Id must is a number.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        txbDeviceInfor1.Focus();
                        return;
                    }
                    else if (output > macIdMaxValue)
                    {
                        MessageBox.Show($"The Mac Id must is in range from 1 to {macIdMaxValue}.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        txbDeviceInfor1.Focus();
                        return;
                    }
                }
                // Port must parse as an unsigned number no greater than 65535.
                if (lbDeviceInfor2.Text == "Port")
                {
                    if (!uint.TryParse(txbDeviceInfor2.Text, out uint output))
                    {
                        MessageBox.Show("The Port must is a number.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        txbDeviceInfor2.Focus();
                        return;
                    }
                    else if (output > 65535)
                    {
                        MessageBox.Show($"The Port must is in range from 0 to 65535.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        txbDeviceInfor2.Focus();
                        return;
                    }
                }
                else if (lbDeviceInfor2.Text == "Device Id")
                {
                    if (!uint.TryParse(txbDeviceInfor2.Text, out uint output))
                    {
                        MessageBox.Show("The Device Id must is a number.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        txbDeviceInfor2.Focus();
                        return;
                    }
                    else if (output > idMaxValue)
                    {
                        MessageBox.Show($"The Device Id must is in range from 1 to {idMaxValue}.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        txbDeviceInfor2.Focus();
                        return;
                    }
                }
                // The third box only ever carries a Device Id label, so that is the only check for
                // it.
                if (lbDeviceInfor3.Text == "Device Id")
                {
                    if (!uint.TryParse(txbDeviceInfor3.Text, out uint output))
                    {
                        MessageBox.Show("The Device Id must is a number.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        txbDeviceInfor3.Focus();
                        return;
                    }
                    else if (output > idMaxValue)
                    {
                        MessageBox.Show($"The Device Id must is in range from 1 to {idMaxValue}.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        txbDeviceInfor3.Focus();
                        return;
                    }
                }
                // Both values are written only after every check has passed, so a failed check
                // leaves the driver as it was.
                driver.DeviceNameDesignMode = txbDeviceName.Text?.Trim();
                // Stores the enum name from ToString rather than the description, because the Load
                // handler reads it back with Enum.TryParse. Every field ends with a pipe, so the
                // split has a trailing empty part.
                driver.DeviceIDDesignMode = $"{txbDeviceAddress.Text?.Trim()}|" +
                    $"{protocol.ToString()}|" +
                    $"{txbDeviceInfor1.Text?.Trim()}|" +
                    $"{txbDeviceInfor2.Text?.Trim()}|" +
                    $"{txbDeviceInfor3.Text?.Trim()}|";
                // Closing the host is done by disposing the parent; the Escape key uses the same
                // step.
                this.Parent.Dispose();
            }
            catch (Exception ex)
            {
                // Any exception thrown during validation or saving is reported in a message box
                // instead of being passed on.
                MessageBox.Show("Error: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
