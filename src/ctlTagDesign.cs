/*
 * A small editor for one tag's name, address and data type, filled from the driver's design-mode
 * properties on Load and written back to them on Apply. Apply and Enter run ValidateTag first.
 * Apply, Enter and Escape all close the editor by disposing the parent control.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SQLCon
{
	public partial class ctlTagDesign : UserControl
	{
		private ATDriver driver;

		/// <summary>
		/// Builds only the layout; no driver is set and no Load or key handlers are attached.
		/// </summary>
		public ctlTagDesign()
		{
			InitializeComponent();
		}
		public ctlTagDesign(ATDriver driver)
		{
			InitializeComponent();
			this.driver = driver;
			this.Load += new EventHandler(CtlTagDesign_Load);
			this.KeyPress += new KeyPressEventHandler(CtlTagDesign_KeyPress);
			// A UserControl gets no key press while a child has focus, so the children pass theirs on.
			foreach (Control control in new Control[] { txbTagName, txbTagAddress, cobDatatype, btmCheck, btnApply, txbDescription })
				control.KeyPress += new KeyPressEventHandler(CtlTagDesign_KeyPress);
		}

		/// <summary>
		/// Escape disposes the parent without writing anything to the driver.
		/// </summary>
		private void CtlTagDesign_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == (char)Keys.Enter)
				btnApply_Click(btnApply, EventArgs.Empty);
			else if (e.KeyChar == (char)Keys.Escape)
				this.Parent.Dispose();
		}

		/// <summary>
		/// Index 0 is "Default", followed by each DataType name; the change handler is attached
		/// after SelectedIndex is set, so that first selection does not run ValidateTag.
		/// </summary>
		private void CtlTagDesign_Load(object sender, EventArgs e)
		{
			try
			{
				List<string> dataTypes = new List<string>();
				dataTypes.Add("Default");
				foreach (var item in Enum.GetValues(typeof(DataType)))
				{
					dataTypes.Add(item.ToString());
				}
				cobDatatype.DataSource = dataTypes;
				cobDatatype.SelectedIndex = 0;
				cobDatatype.SelectedIndexChanged += new EventHandler(CobDatatype_SelectedIndexChanged);

				txbTagName.Text = driver.TagNameDesignMode;
				txbTagAddress.Text = driver.TagAddressDesignMode;
				cobDatatype.Text = driver.TagTypeDesignMode;
				txbDescription.Text = driver.TagDescription;

				// Apply starts enabled only when the driver already holds an address; otherwise
				// ValidateTag must enable it.
				if (string.IsNullOrEmpty(driver.TagAddressDesignMode))
					btnApply.Enabled = false;
				else
					btnApply.Enabled = true;
			}
			catch (Exception ex)
			{
				MessageBox.Show("Error: " + ex.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				IoC.Logger.Log(ex.Message, LogLevel.Informative);
			}
		}
		private void CobClientAccess_SelectedIndexChanged(object sender, EventArgs e)
		{
			ValidateTag();
		}

		private void CobDatatype_SelectedIndexChanged(object sender, EventArgs e)
		{
			ValidateTag();
		}

		/// <summary>
		/// ValidateTag sets btnApply.Enabled, so the check after it reflects the current address;
		/// client access is always stored as ReadWrite, and the description box is not written
		/// back.
		/// </summary>
		private void btnApply_Click(object sender, EventArgs e)
		{
			ValidateTag();
			if (btnApply.Enabled)
			{
				driver.TagName = txbTagName.Text?.Trim();
				driver.TagNameDesignMode = txbTagName.Text?.Trim();
				driver.TagAddressDesignMode = txbTagAddress.Text?.Trim();
				driver.TagTypeDesignMode = cobDatatype.Text?.Trim();
				driver.TagClientAccessDesignMode = "ReadWrite";
				this.Parent.Dispose();
			}
		}

		private void btmCheck_Click(object sender, EventArgs e)
		{
			ValidateTag();
		}

		private void ValidateTag()
		{
			btnApply.Enabled = true;

			if (string.IsNullOrWhiteSpace(txbTagAddress.Text))
			{
				txbDescription.Text = "The tag address can't be empty.";
				btnApply.Enabled = false;
			}
			else
			{
				txbDescription.Text = "";
				// With "Default" selected, the type text is replaced by "Word", so in that case
				// Apply stores "Word" rather than "Default".
				if (cobDatatype.SelectedIndex == 0)
					cobDatatype.Text = "Word";
				btnApply.Enabled = true;
			}
		}
	}
}
