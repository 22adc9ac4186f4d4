/*
 * These tests drive the device and tag design controls on the test thread as a host would. Show
 * puts a control in a visible form, Find looks up children by name, Press raises key presses
 * through reflection, and MessageOf answers a modal message box from a timer. Each test sets
 * design-mode properties on a fresh ATDriver, edits fields and triggers a button or key. It then
 * asserts what the driver saved and whether the form closed. Parallel runs are disabled because
 * MessageOf scans every open form in the process and could answer another test's box.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SQLCon.Tests
{
    /// <summary>
    /// The design controls as the host shows them: each made by the driver and put in a form.
    /// </summary>
    public class DesignTests
    {
        /// <summary>
        /// Set by each call to Show and read by Find and the assertions; a second Show in one test
        /// replaces both.
        /// </summary>
        private Form form;
        private UserControl control;

        private void Show(UserControl designControl)
        {
            control = designControl;
            form = new Form { ClientSize = control.Size };
            form.Controls.Add(control);
            form.Show();
            // Processes pending messages so the newly shown form and its control handle their
            // first events before the test reads them.
            Application.DoEvents();
        }

        /// <summary>
        /// Searches all descendants and takes the first match; an unknown name throws because the
        /// result array is empty.
        /// </summary>
        private T Find<T>(string name) where T : Control => (T)control.Controls.Find(name, true)[0];

        // A key press as it reaches the child control that has focus.
        private static void Press(Control focused, Keys key) =>
            typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(focused, new object[] { new KeyPressEventArgs((char)key) });

        // Runs the action and answers the message box that it shows; returns the box's text.
        private static string MessageOf(Action action)
        {
            // MessageBox.Show blocks in its own modal loop on this thread, and a WinForms Timer
            // still ticks inside that loop. Every 50 ms the timer looks for the box by the private
            // type and field names used by the WinForms implementation the tests run on.
            string text = null;
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms)
                    if (box.GetType().Name == "MessageBoxForm")
                    {
                        text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                        // Setting DialogResult closes the modal box and lets the action return.
                        box.DialogResult = DialogResult.OK;
                        timer.Stop();
                        break;
                    }
            };
            timer.Start();
            action();
            // The timer is disposed once the action returns, so it cannot answer a later box. The
            // result is null when no box appeared.
            timer.Dispose();
            return text;
        }

        [Fact]
        public void DeviceDesignLoadsTheSavedDeviceAndOkSavesIt()
        {
            var driver = new ATDriver { DeviceNameDesignMode = "Boiler", DeviceIDDesignMode = "10|MBTCP|192.168.1.5|502|1|" };
            Show(driver.DeviceDesignControl);
            Assert.Equal(Enum.GetValues(typeof(Protocol)).Length, Find<ComboBox>("cobProtocol").Items.Count);
            Assert.Equal("Modbus TCP/IP", Find<ComboBox>("cobProtocol").Text);
            Assert.Equal(new[] { "Boiler", "10", "192.168.1.5", "502", "1" }, new[] { "txbDeviceName", "txbDeviceAddress", "txbDeviceInfor1", "txbDeviceInfor2", "txbDeviceInfor3" }.Select(n => Find<TextBox>(n).Text));
            // The spaces must be trimmed: the expected saved ID starts with "11".
            Find<TextBox>("txbDeviceAddress").Text = " 11 ";
            Find<Button>("btnOk").PerformClick();
            Assert.Equal("11|MBTCP|192.168.1.5|502|1|", driver.DeviceIDDesignMode);
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void DeviceDesignWarnsOfAWrongIpAndSavesNothing()
        {
            var driver = new ATDriver { DeviceNameDesignMode = "Boiler", DeviceIDDesignMode = "10|MBTCP|192.168.1.5|502|1|" };
            Show(driver.DeviceDesignControl);
            Find<TextBox>("txbDeviceInfor1").Text = "192.168.1";
            // A bad IP must leave the saved ID unchanged and the form open, so the test disposes
            // the form itself.
            Assert.Equal("The IP Address was not in IPV4 format.", MessageOf(Find<Button>("btnOk").PerformClick));
            Assert.Equal("10|MBTCP|192.168.1.5|502|1|", driver.DeviceIDDesignMode);
            Assert.False(form.IsDisposed);
            form.Dispose();
        }

        /// <summary>
        /// Each row expects the first failing check. In the first row the name stays empty because
        /// no protocol is chosen.
        /// </summary>
        [Theory]
        [InlineData("", "", "", "", "The device name can't be empty.")]
        [InlineData("Modbus RTU", "x", "", "", "The Device Id must is a number.")]
        [InlineData("BACnet MSTP", "128", "1", "", "The Mac Id must is in range from 1 to 127.")]
        [InlineData("Omron Ethernet-FINS/TCP", "10.0.0.1", "65536", "1", "The Port must is in range from 0 to 65535.")]
        [InlineData("BACnet IP", "10.0.0.1", "47808", "4194303", "The Device Id must is in range from 1 to 4194302.")]
        public void DeviceDesignChecksTheFieldsOfANewDevice(string protocol, string info1, string info2, string info3, string message)
        {
            var driver = new ATDriver();
            Show(driver.DeviceDesignControl);
            if (protocol != "")
            {
                Find<TextBox>("txbDeviceName").Text = "Boiler";
                Find<TextBox>("txbDeviceAddress").Text = "10";
                Find<ComboBox>("cobProtocol").SelectedItem = protocol;
            }
            Find<TextBox>("txbDeviceInfor1").Text = info1;
            Find<TextBox>("txbDeviceInfor2").Text = info2;
            Find<TextBox>("txbDeviceInfor3").Text = info3;
            Assert.Equal(message, MessageOf(Find<Button>("btnOk").PerformClick));
            // "NewID" is the default that the ATDriver constructor leaves, so it remaining proves
            // that nothing was saved.
            Assert.Equal("NewID", driver.DeviceIDDesignMode);
            form.Dispose();
        }

        [Fact]
        public void DeviceDesignTakesEnterAsOkAndEscapeAsCancel()
        {
            var driver = new ATDriver { DeviceNameDesignMode = "Boiler", DeviceIDDesignMode = "10|MBRTU|7|||" };
            Show(driver.DeviceDesignControl);
            Find<TextBox>("txbDeviceName").Text = "Pump";
            // Escape is raised with focus on a text box and Enter on the combo box, so the keys
            // must work wherever the focus is. Keys.Escape casts to character 27 and Keys.Enter to
            // 13.
            Press(Find<TextBox>("txbDeviceInfor1"), Keys.Escape);
            Assert.True(form.IsDisposed);
            Assert.Equal("Boiler", driver.DeviceNameDesignMode);

            Show(driver.DeviceDesignControl);
            Find<TextBox>("txbDeviceName").Text = "Pump";
            Press(Find<ComboBox>("cobProtocol"), Keys.Enter);
            Assert.True(form.IsDisposed);
            Assert.Equal("Pump", driver.DeviceNameDesignMode);
            // The device ID is expected unchanged because only the name was edited.
            Assert.Equal("10|MBRTU|7|||", driver.DeviceIDDesignMode);
        }

        [Fact]
        public void TagDesignLoadsTheTagAndApplySavesIt()
        {
            var driver = new ATDriver { TagNameDesignMode = "Level", TagAddressDesignMode = "40001", TagTypeDesignMode = "Int16", TagDescription = "Tank level" };
            Show(driver.TagDesignControl);
            Assert.Equal(new[] { "Default" }.Concat(Enum.GetNames(typeof(DataType))), Find<ComboBox>("cobDatatype").Items.Cast<string>());
            Assert.Equal(new[] { "Level", "40001", "Int16", "Tank level" }, new[] { "txbTagName", "txbTagAddress", "cobDatatype", "txbDescription" }.Select(n => Find<Control>(n).Text));
            // Apply starts enabled here because the loaded tag already has an address.
            Assert.True(Find<Button>("btnApply").Enabled);
            Find<TextBox>("txbTagName").Text = "Level2";
            Find<Button>("btnApply").PerformClick();
            // ClientAccess was never set, so "ReadWrite" is the control's default. TagName is
            // saved along with TagNameDesignMode.
            Assert.Equal(new[] { "Level2", "Level2", "40001", "Int16", "ReadWrite" }, new[] { driver.TagName, driver.TagNameDesignMode, driver.TagAddressDesignMode, driver.TagTypeDesignMode, driver.TagClientAccessDesignMode });
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void TagDesignCheckRefusesAnEmptyAddressAndTurnsDefaultIntoWord()
        {
            var driver = new ATDriver();
            Show(driver.TagDesignControl);
            // For a new tag, Apply stays disabled until Check passes, and Check reports its error
            // in the description box.
            Assert.False(Find<Button>("btnApply").Enabled);
            Assert.Equal("Default", Find<ComboBox>("cobDatatype").Text);
            Find<Button>("btmCheck").PerformClick();
            Assert.Equal("The tag address can't be empty.", Find<TextBox>("txbDescription").Text);
            Assert.False(Find<Button>("btnApply").Enabled);

            Find<TextBox>("txbTagAddress").Text = "$M100.3";
            Find<Button>("btmCheck").PerformClick();
            Assert.Equal("Word", Find<ComboBox>("cobDatatype").Text);
            Assert.True(Find<Button>("btnApply").Enabled);
            // Enter in the address box saves the checked tag as Apply does.
            Press(Find<TextBox>("txbTagAddress"), Keys.Enter);
            Assert.Equal("$M100.3", driver.TagAddressDesignMode);
            Assert.Equal("Word", driver.TagTypeDesignMode);
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void TagDesignEscapeClosesWithoutSaving()
        {
            var driver = new ATDriver { TagAddressDesignMode = "40001" };
            Show(driver.TagDesignControl);
            Find<TextBox>("txbTagAddress").Text = "40002";
            // Escape cancels even when Apply has focus, so TagName remains null.
            Press(Find<Button>("btnApply"), Keys.Escape);
            Assert.True(form.IsDisposed);
            Assert.Equal("40001", driver.TagAddressDesignMode);
            Assert.Null(driver.TagName);
        }
    }
}
