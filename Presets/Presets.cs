/*
 * A fixed-size panel of eight numbered preset slots that stores and recalls a mute and solo pair
 * for each of several outside controls. The grid data holds one PresetData per control and slot;
 * NumberofControls sizes it and OnCreateControl fills it, so that property must be set before the
 * control is created. A slot click goes to buttonPressed. If Recall is checked, it pushes each
 * stored value out through SetValue; otherwise it pulls each current value in through GetValue and
 * saves it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Presets
{
	/// <summary>
	/// The ref parameter lets a handler hand back a different PresetEventArgs; OnGetValue reads
	/// ControlValue from whatever the argument holds after the call.
	/// </summary>
	public delegate void MyGetValue(object sender, ref PresetEventArgs e);
	public delegate void MySetValue(object sender, PresetEventArgs e);

	[Serializable]
	[ToolboxBitmapAttribute (typeof (Presets), "Presets.bmp")]
	public class Presets : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox mainBox;
		private XBitmapRadioButton.BitmapRadioButton recallButton;
		private XBitmapRadioButton.BitmapRadioButton storeButton;
		private BitmapButton.BitmapButton presetButton8;
		private BitmapButton.BitmapButton presetButton7;
		private BitmapButton.BitmapButton presetButton6;
		private BitmapButton.BitmapButton presetButton5;
		private BitmapButton.BitmapButton presetButton4;
		private BitmapButton.BitmapButton presetButton3;
		private BitmapButton.BitmapButton presetButton2;
		private BitmapButton.BitmapButton presetButton1;
		private string title;
		private int numberControls;
		private PresetData[,] data;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.ComponentModel.IContainer components;
		
		[Category("Appearance")]
		[Description("Enable MessageBox on Save")]
		[DefaultValue(true)]
		private bool enableMessageBox;

		public PresetData[,] Data
		{
			get {return data;}
			set {data = value;}
		}
		
		public Presets()
		{
			InitializeComponent();
			Width = 154;
			Height = 61;
			enableMessageBox = true;
		}
		
		private MyGetValue getValueHandler;

		[Category("Action")]
		[Description("Preset needs to retrieve value")]
		public event MyGetValue GetValue
		{
			add { getValueHandler+=value; }
			remove { getValueHandler-=value; }
		}

		/// <summary>
		/// Raises GetValue, then writes the ControlValue the handler left in e into the grid cell
		/// that e's control and button numbers name.
		/// </summary>
		protected virtual void OnGetValue(ref PresetEventArgs e)
		{
			getValueHandler(this, ref e);
			data[e.ControlNumber, e.ButtonNumber] = e.ControlValue;
		}
		
		private MySetValue setValueHandler;

		[Category("Action")]
		[Description("Preset needs to set value")]
		public event MySetValue SetValue
		{
			add { setValueHandler+=value; }
			remove { setValueHandler-=value; }
		}

		/// <summary>
		/// The grid value replaces whatever ControlValue the caller put in e, so handlers always
		/// see the stored cell.
		/// </summary>
		protected virtual void OnSetValue(PresetEventArgs e)
		{
			//pass data value to event
			e.ControlValue = data[e.ControlNumber, e.ButtonNumber];
			setValueHandler(this, e);
		}
		
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.mainBox = new System.Windows.Forms.GroupBox();
			this.presetButton8 = new BitmapButton.BitmapButton();
			this.presetButton7 = new BitmapButton.BitmapButton();
			this.presetButton6 = new BitmapButton.BitmapButton();
			this.presetButton5 = new BitmapButton.BitmapButton();
			this.presetButton4 = new BitmapButton.BitmapButton();
			this.presetButton3 = new BitmapButton.BitmapButton();
			this.presetButton2 = new BitmapButton.BitmapButton();
			this.presetButton1 = new BitmapButton.BitmapButton();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.storeButton = new XBitmapRadioButton.BitmapRadioButton();
			this.recallButton = new XBitmapRadioButton.BitmapRadioButton();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.mainBox.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainBox
			// 
			this.mainBox.Controls.Add(this.presetButton8);
			this.mainBox.Controls.Add(this.presetButton7);
			this.mainBox.Controls.Add(this.presetButton6);
			this.mainBox.Controls.Add(this.presetButton5);
			this.mainBox.Controls.Add(this.presetButton4);
			this.mainBox.Controls.Add(this.presetButton3);
			this.mainBox.Controls.Add(this.presetButton2);
			this.mainBox.Controls.Add(this.presetButton1);
			this.mainBox.Controls.Add(this.groupBox2);
			this.mainBox.Location = new System.Drawing.Point(0, 0);
			this.mainBox.Name = "mainBox";
			this.mainBox.Size = new System.Drawing.Size(154, 61);
			this.mainBox.TabIndex = 0;
			this.mainBox.TabStop = false;
			// 
			// presetButton8
			// 
			this.presetButton8.BackColor = System.Drawing.Color.LightGray;
			this.presetButton8.BorderColor = System.Drawing.Color.Black;
			this.presetButton8.FocusRectangleEnabled = false;
			this.presetButton8.ForeColor = System.Drawing.Color.MidnightBlue;
			this.presetButton8.Image = null;
			this.presetButton8.ImageBorderColor = System.Drawing.Color.Chocolate;
			this.presetButton8.ImageBorderEnabled = true;
			this.presetButton8.ImageDropShadow = true;
			this.presetButton8.ImageFocused = null;
			this.presetButton8.ImageInactive = null;
			this.presetButton8.ImageMouseOver = null;
			this.presetButton8.ImageNormal = null;
			this.presetButton8.ImagePressed = null;
			this.presetButton8.InnerBorderColor = System.Drawing.Color.Silver;
			this.presetButton8.InnerBorderColor_Focus = System.Drawing.Color.LightBlue;
			this.presetButton8.InnerBorderColor_MouseOver = System.Drawing.Color.DodgerBlue;
			this.presetButton8.Location = new System.Drawing.Point(64, 35);
			this.presetButton8.Name = "presetButton8";
			this.presetButton8.OffsetPressedContent = false;
			this.presetButton8.Padding = 5;
			this.presetButton8.Size = new System.Drawing.Size(17, 17);
			this.presetButton8.StretchImage = false;
			this.presetButton8.TabIndex = 40;
			this.presetButton8.Text = "8";
			this.presetButton8.TextDropShadow = false;
			this.toolTip1.SetToolTip(this.presetButton8, "Click to activate");
			this.presetButton8.Click += new System.EventHandler(this.presetButton8_Click);
			// 
			// presetButton7
			// 
			this.presetButton7.BackColor = System.Drawing.Color.LightGray;
			this.presetButton7.BorderColor = System.Drawing.Color.Black;
			this.presetButton7.FocusRectangleEnabled = false;
			this.presetButton7.ForeColor = System.Drawing.Color.MidnightBlue;
			this.presetButton7.Image = null;
			this.presetButton7.ImageBorderColor = System.Drawing.Color.Chocolate;
			this.presetButton7.ImageBorderEnabled = true;
			this.presetButton7.ImageDropShadow = true;
			this.presetButton7.ImageFocused = null;
			this.presetButton7.ImageInactive = null;
			this.presetButton7.ImageMouseOver = null;
			this.presetButton7.ImageNormal = null;
			this.presetButton7.ImagePressed = null;
			this.presetButton7.InnerBorderColor = System.Drawing.Color.Silver;
			this.presetButton7.InnerBorderColor_Focus = System.Drawing.Color.LightBlue;
			this.presetButton7.InnerBorderColor_MouseOver = System.Drawing.Color.DodgerBlue;
			this.presetButton7.Location = new System.Drawing.Point(44, 35);
			this.presetButton7.Name = "presetButton7";
			this.presetButton7.OffsetPressedContent = false;
			this.presetButton7.Padding = 5;
			this.presetButton7.Size = new System.Drawing.Size(17, 17);
			this.presetButton7.StretchImage = false;
			this.presetButton7.TabIndex = 39;
			this.presetButton7.Text = "7";
			this.presetButton7.TextDropShadow = false;
			this.toolTip1.SetToolTip(this.presetButton7, "Click to activate");
			this.presetButton7.Click += new System.EventHandler(this.presetButton7_Click);
			// 
			// presetButton6
			// 
			this.presetButton6.BackColor = System.Drawing.Color.LightGray;
			this.presetButton6.BorderColor = System.Drawing.Color.Black;
			this.presetButton6.FocusRectangleEnabled = false;
			this.presetButton6.ForeColor = System.Drawing.Color.MidnightBlue;
			this.presetButton6.Image = null;
			this.presetButton6.ImageBorderColor = System.Drawing.Color.Chocolate;
			this.presetButton6.ImageBorderEnabled = true;
			this.presetButton6.ImageDropShadow = true;
			this.presetButton6.ImageFocused = null;
			this.presetButton6.ImageInactive = null;
			this.presetButton6.ImageMouseOver = null;
			this.presetButton6.ImageNormal = null;
			this.presetButton6.ImagePressed = null;
			this.presetButton6.InnerBorderColor = System.Drawing.Color.Silver;
			this.presetButton6.InnerBorderColor_Focus = System.Drawing.Color.LightBlue;
			this.presetButton6.InnerBorderColor_MouseOver = System.Drawing.Color.DodgerBlue;
			this.presetButton6.Location = new System.Drawing.Point(24, 35);
			this.presetButton6.Name = "presetButton6";
			this.presetButton6.OffsetPressedContent = false;
			this.presetButton6.Padding = 5;
			this.presetButton6.Size = new System.Drawing.Size(17, 17);
			this.presetButton6.StretchImage = false;
			this.presetButton6.TabIndex = 38;
			this.presetButton6.Text = "6";
			this.presetButton6.TextDropShadow = false;
			this.toolTip1.SetToolTip(this.presetButton6, "Click to activate");
			this.presetButton6.Click += new System.EventHandler(this.presetButton6_Click);
			// 
			// presetButton5
			// 
			this.presetButton5.BackColor = System.Drawing.Color.LightGray;
			this.presetButton5.BorderColor = System.Drawing.Color.Black;
			this.presetButton5.FocusRectangleEnabled = false;
			this.presetButton5.ForeColor = System.Drawing.Color.MidnightBlue;
			this.presetButton5.Image = null;
			this.presetButton5.ImageBorderColor = System.Drawing.Color.Chocolate;
			this.presetButton5.ImageBorderEnabled = true;
			this.presetButton5.ImageDropShadow = true;
			this.presetButton5.ImageFocused = null;
			this.presetButton5.ImageInactive = null;
			this.presetButton5.ImageMouseOver = null;
			this.presetButton5.ImageNormal = null;
			this.presetButton5.ImagePressed = null;
			this.presetButton5.InnerBorderColor = System.Drawing.Color.Silver;
			this.presetButton5.InnerBorderColor_Focus = System.Drawing.Color.LightBlue;
			this.presetButton5.InnerBorderColor_MouseOver = System.Drawing.Color.DodgerBlue;
			this.presetButton5.Location = new System.Drawing.Point(4, 35);
			this.presetButton5.Name = "presetButton5";
			this.presetButton5.OffsetPressedContent = false;
			this.presetButton5.Padding = 5;
			this.presetButton5.Size = new System.Drawing.Size(17, 17);
			this.presetButton5.StretchImage = false;
			this.presetButton5.TabIndex = 37;
			this.presetButton5.Text = "5";
			this.presetButton5.TextDropShadow = false;
			this.toolTip1.SetToolTip(this.presetButton5, "Click to activate");
			this.presetButton5.Click += new System.EventHandler(this.presetButton5_Click);
			// 
			// presetButton4
			// 
			this.presetButton4.BackColor = System.Drawing.Color.LightGray;
			this.presetButton4.BorderColor = System.Drawing.Color.Black;
			this.presetButton4.FocusRectangleEnabled = false;
			this.presetButton4.ForeColor = System.Drawing.Color.MidnightBlue;
			this.presetButton4.Image = null;
			this.presetButton4.ImageBorderColor = System.Drawing.Color.Chocolate;
			this.presetButton4.ImageBorderEnabled = true;
			this.presetButton4.ImageDropShadow = true;
			this.presetButton4.ImageFocused = null;
			this.presetButton4.ImageInactive = null;
			this.presetButton4.ImageMouseOver = null;
			this.presetButton4.ImageNormal = null;
			this.presetButton4.ImagePressed = null;
			this.presetButton4.InnerBorderColor = System.Drawing.Color.Silver;
			this.presetButton4.InnerBorderColor_Focus = System.Drawing.Color.LightBlue;
			this.presetButton4.InnerBorderColor_MouseOver = System.Drawing.Color.DodgerBlue;
			this.presetButton4.Location = new System.Drawing.Point(64, 15);
			this.presetButton4.Name = "presetButton4";
			this.presetButton4.OffsetPressedContent = false;
			this.presetButton4.Padding = 5;
			this.presetButton4.Size = new System.Drawing.Size(17, 17);
			this.presetButton4.StretchImage = false;
			this.presetButton4.TabIndex = 36;
			this.presetButton4.Text = "4";
			this.presetButton4.TextDropShadow = false;
			this.toolTip1.SetToolTip(this.presetButton4, "Click to activate");
			this.presetButton4.Click += new System.EventHandler(this.presetButton4_Click);
			// 
			// presetButton3
			// 
			this.presetButton3.BackColor = System.Drawing.Color.LightGray;
			this.presetButton3.BorderColor = System.Drawing.Color.Black;
			this.presetButton3.FocusRectangleEnabled = false;
			this.presetButton3.ForeColor = System.Drawing.Color.MidnightBlue;
			this.presetButton3.Image = null;
			this.presetButton3.ImageBorderColor = System.Drawing.Color.Chocolate;
			this.presetButton3.ImageBorderEnabled = true;
			this.presetButton3.ImageDropShadow = true;
			this.presetButton3.ImageFocused = null;
			this.presetButton3.ImageInactive = null;
			this.presetButton3.ImageMouseOver = null;
			this.presetButton3.ImageNormal = null;
			this.presetButton3.ImagePressed = null;
			this.presetButton3.InnerBorderColor = System.Drawing.Color.Silver;
			this.presetButton3.InnerBorderColor_Focus = System.Drawing.Color.LightBlue;
			this.presetButton3.InnerBorderColor_MouseOver = System.Drawing.Color.DodgerBlue;
			this.presetButton3.Location = new System.Drawing.Point(44, 15);
			this.presetButton3.Name = "presetButton3";
			this.presetButton3.OffsetPressedContent = false;
			this.presetButton3.Padding = 5;
			this.presetButton3.Size = new System.Drawing.Size(17, 17);
			this.presetButton3.StretchImage = false;
			this.presetButton3.TabIndex = 35;
			this.presetButton3.Text = "3";
			this.presetButton3.TextDropShadow = false;
			this.toolTip1.SetToolTip(this.presetButton3, "Click to activate");
			this.presetButton3.Click += new System.EventHandler(this.presetButton3_Click);
			// 
			// presetButton2
			// 
			this.presetButton2.BackColor = System.Drawing.Color.LightGray;
			this.presetButton2.BorderColor = System.Drawing.Color.Black;
			this.presetButton2.FocusRectangleEnabled = false;
			this.presetButton2.ForeColor = System.Drawing.Color.MidnightBlue;
			this.presetButton2.Image = null;
			this.presetButton2.ImageBorderColor = System.Drawing.Color.Chocolate;
			this.presetButton2.ImageBorderEnabled = true;
			this.presetButton2.ImageDropShadow = true;
			this.presetButton2.ImageFocused = null;
			this.presetButton2.ImageInactive = null;
			this.presetButton2.ImageMouseOver = null;
			this.presetButton2.ImageNormal = null;
			this.presetButton2.ImagePressed = null;
			this.presetButton2.InnerBorderColor = System.Drawing.Color.Silver;
			this.presetButton2.InnerBorderColor_Focus = System.Drawing.Color.LightBlue;
			this.presetButton2.InnerBorderColor_MouseOver = System.Drawing.Color.DodgerBlue;
			this.presetButton2.Location = new System.Drawing.Point(24, 15);
			this.presetButton2.Name = "presetButton2";
			this.presetButton2.OffsetPressedContent = false;
			this.presetButton2.Padding = 5;
			this.presetButton2.Size = new System.Drawing.Size(17, 17);
			this.presetButton2.StretchImage = false;
			this.presetButton2.TabIndex = 34;
			this.presetButton2.Text = "2";
			this.presetButton2.TextDropShadow = false;
			this.toolTip1.SetToolTip(this.presetButton2, "Click to activate");
			this.presetButton2.Click += new System.EventHandler(this.presetButton2_Click);
			// 
			// presetButton1
			// 
			this.presetButton1.BackColor = System.Drawing.Color.LightGray;
			this.presetButton1.BorderColor = System.Drawing.Color.Black;
			this.presetButton1.FocusRectangleEnabled = false;
			this.presetButton1.ForeColor = System.Drawing.Color.MidnightBlue;
			this.presetButton1.Image = null;
			this.presetButton1.ImageBorderColor = System.Drawing.Color.Chocolate;
			this.presetButton1.ImageBorderEnabled = true;
			this.presetButton1.ImageDropShadow = true;
			this.presetButton1.ImageFocused = null;
			this.presetButton1.ImageInactive = null;
			this.presetButton1.ImageMouseOver = null;
			this.presetButton1.ImageNormal = null;
			this.presetButton1.ImagePressed = null;
			this.presetButton1.InnerBorderColor = System.Drawing.Color.Silver;
			this.presetButton1.InnerBorderColor_Focus = System.Drawing.Color.LightBlue;
			this.presetButton1.InnerBorderColor_MouseOver = System.Drawing.Color.DodgerBlue;
			this.presetButton1.Location = new System.Drawing.Point(4, 15);
			this.presetButton1.Name = "presetButton1";
			this.presetButton1.OffsetPressedContent = false;
			this.presetButton1.Padding = 5;
			this.presetButton1.Size = new System.Drawing.Size(17, 17);
			this.presetButton1.StretchImage = false;
			this.presetButton1.TabIndex = 33;
			this.presetButton1.Text = "1";
			this.presetButton1.TextDropShadow = false;
			this.toolTip1.SetToolTip(this.presetButton1, "Click to activate");
			this.presetButton1.Click += new System.EventHandler(this.presetButton1_Click);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.storeButton);
			this.groupBox2.Controls.Add(this.recallButton);
			this.groupBox2.Location = new System.Drawing.Point(84, 6);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(65, 51);
			this.groupBox2.TabIndex = 0;
			this.groupBox2.TabStop = false;
			// 
			// storeButton
			// 
			this.storeButton.BackColor = System.Drawing.Color.WhiteSmoke;
			this.storeButton.BorderColor = System.Drawing.Color.Black;
			this.storeButton.Checked = true;
			this.storeButton.FocusRectangleEnabled = false;
			this.storeButton.ForeColor = System.Drawing.Color.MidnightBlue;
			this.storeButton.Image = null;
			this.storeButton.ImageAlign = System.Drawing.ContentAlignment.TopRight;
			this.storeButton.ImageBorderColor = System.Drawing.Color.Chocolate;
			this.storeButton.ImageBorderEnabled = true;
			this.storeButton.ImageDropShadow = true;
			this.storeButton.ImageFocused = null;
			this.storeButton.ImageInactive = null;
			this.storeButton.ImageMouseOver = null;
			this.storeButton.ImageNormal = null;
			this.storeButton.ImagePressed = null;
			this.storeButton.InnerBorderColor = System.Drawing.Color.Silver;
			this.storeButton.InnerBorderColor_Focus = System.Drawing.Color.LightBlue;
			this.storeButton.InnerBorderColor_MouseOver = System.Drawing.Color.DodgerBlue;
			this.storeButton.Location = new System.Drawing.Point(6, 29);
			this.storeButton.Name = "storeButton";
			this.storeButton.OffsetPressedContent = false;
			this.storeButton.Padding = 2;
			this.storeButton.Size = new System.Drawing.Size(52, 18);
			this.storeButton.StretchImage = false;
			this.storeButton.TabIndex = 2;
			this.storeButton.TabStop = true;
			this.storeButton.Text = "Store";
			this.storeButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.storeButton.TextDropShadow = false;
			this.toolTip1.SetToolTip(this.storeButton, "Select to store presets");
			this.storeButton.CheckedChanged += new System.EventHandler(this.storeButton_CheckedChanged);
			// 
			// recallButton
			// 
			this.recallButton.BackColor = System.Drawing.Color.LightGray;
			this.recallButton.BorderColor = System.Drawing.Color.Black;
			this.recallButton.FocusRectangleEnabled = false;
			this.recallButton.ForeColor = System.Drawing.Color.MidnightBlue;
			this.recallButton.Image = null;
			this.recallButton.ImageAlign = System.Drawing.ContentAlignment.TopRight;
			this.recallButton.ImageBorderColor = System.Drawing.Color.Chocolate;
			this.recallButton.ImageBorderEnabled = true;
			this.recallButton.ImageDropShadow = true;
			this.recallButton.ImageFocused = null;
			this.recallButton.ImageInactive = null;
			this.recallButton.ImageMouseOver = null;
			this.recallButton.ImageNormal = null;
			this.recallButton.ImagePressed = null;
			this.recallButton.InnerBorderColor = System.Drawing.Color.Silver;
			this.recallButton.InnerBorderColor_Focus = System.Drawing.Color.LightBlue;
			this.recallButton.InnerBorderColor_MouseOver = System.Drawing.Color.DodgerBlue;
			this.recallButton.Location = new System.Drawing.Point(6, 9);
			this.recallButton.Name = "recallButton";
			this.recallButton.OffsetPressedContent = false;
			this.recallButton.Padding = 2;
			this.recallButton.Size = new System.Drawing.Size(52, 18);
			this.recallButton.StretchImage = false;
			this.recallButton.TabIndex = 1;
			this.recallButton.Text = "Recall";
			this.recallButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.recallButton.TextDropShadow = false;
			this.toolTip1.SetToolTip(this.recallButton, "Select to recall presets");
			this.recallButton.CheckedChanged += new System.EventHandler(this.recallButton_CheckedChanged);
			// 
			// Presets
			// 
			this.Controls.Add(this.mainBox);
			this.Name = "Presets";
			this.Size = new System.Drawing.Size(154, 61);
			this.mainBox.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion Component Designer generated code
		
		public bool EnableMessageBox {
			get { return enableMessageBox; }
			set { enableMessageBox = value; }
		}
		
		public void ToolTip(bool tv)
		{
			toolTip1.Active = tv;
		}

		/// <summary>
		/// Undoes any resize by forcing the same 154 by 61 size the constructor sets, which matches
		/// mainBox.
		/// </summary>
		protected override void OnResize(System.EventArgs e)
		{
			base.OnResize(e);
			Width = 154;
			Height = 61;
			Invalidate();
		}

		
		public string Title
		{
			get { return title; }
			set 
			{
				title = value;
				mainBox.Text = title;
				}
		}
		
		private void recallButton_CheckedChanged(object sender, System.EventArgs e)
		{
			if (recallButton.Checked)
			{
				recallButton.BackColor = System.Drawing.Color.WhiteSmoke;
			}
			else
			{
				recallButton.BackColor = System.Drawing.Color.LightGray;
			}
		}

		/// <summary>
		/// Store starts checked and Recall does not, so slot clicks store values until Recall is
		/// checked.
		/// </summary>
		private void storeButton_CheckedChanged(object sender, System.EventArgs e)
		{
			if (storeButton.Checked)
			{
				storeButton.ForeColor = System.Drawing.Color.DarkBlue;
				storeButton.BackColor = System.Drawing.Color.WhiteSmoke;
			}
			else
			{
				storeButton.ForeColor = System.Drawing.Color.Black;
				storeButton.BackColor = System.Drawing.Color.Silver;
			}
		}
		
		/// <summary>
		/// Takes a zero-based slot; for example, the third button calls buttonPressed(2), which
		/// shows the title plus " 3" and works on column 2 of the grid.
		/// </summary>
		public void buttonPressed(int buttonNumber)
		{
			int n = buttonNumber + 1;
			mainBox.Text = title + " " + n.ToString();
			if (recallButton.Checked) //recall preset
			{
				// Recall sends each control's stored value for this slot to SetValue, one event
				// per control, in index order.
				for (int i = 0; i < numberControls; i++)
				{
					PresetEventArgs e = new PresetEventArgs(i, buttonNumber);
					e.ControlValue = data[i,buttonNumber];
					OnSetValue(e);						
				}
			}
			else
			{
				// Store asks each control for its current value through GetValue and keeps the
				// result in this slot.
				for (int i = 0; i < numberControls; i++)
				{
					PresetEventArgs e = new PresetEventArgs(i, buttonNumber);
					OnGetValue(ref e);
					data[i,buttonNumber] = e.ControlValue;
				}
				// The confirmation appears once per store, after every control has been read, and
				// only when EnableMessageBox is true.
				if(enableMessageBox)
				{
					CodeProject.Dialog.MsgBox.Show("Preset " + n.ToString() + " saved", "Preset", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
		}
			/// <summary>
			/// Each button passes its number less one, so buttons 1 to 8 map to slots 0 to 7.
			/// </summary>
			private void presetButton1_Click(object sender, System.EventArgs e)
			{
				buttonPressed(0);
			}

			private void presetButton2_Click(object sender, System.EventArgs e)
			{
				buttonPressed(1);
			}

			private void presetButton3_Click(object sender, System.EventArgs e)
			{
				buttonPressed(2);
			}

			private void presetButton4_Click(object sender, System.EventArgs e)
			{
				buttonPressed(3);
			}
			private void presetButton5_Click(object sender, System.EventArgs e)
			{
				buttonPressed(4);
			}

			private void presetButton6_Click(object sender, System.EventArgs e)
			{
				buttonPressed(5);
			}

			private void presetButton7_Click(object sender, System.EventArgs e)
			{
				buttonPressed(6);
			}

			private void presetButton8_Click(object sender, System.EventArgs e)
			{
				buttonPressed(7);
			}

			public int NumberofControls
			{
				get 
				{return numberControls;} 
				// Replaces the grid with a new numberControls-by-8 array whose cells start null,
				// dropping every stored preset; OnCreateControl fills the cells only if it runs
				// after this.
				set
				{
					numberControls = value;
					data = new PresetData[numberControls,8];
				}
			}
			
			/// <summary>
			/// Clears mute and solo in each cell in place, so it needs the cell objects created by
			/// OnCreateControl.
			/// </summary>
			public void Reset()
			{
				for (int i = 0; i < numberControls; i++)
				{
					for (int j = 0; j < 8; j++)
					{
					data[i,j].Mute = false;
					data[i,j].Solo = false;
					}
				}
			}

			/// <summary>
			/// Gives every grid cell a fresh PresetData, with mute and solo false, once the control
			/// is created.
			/// </summary>
			protected override void OnCreateControl()
			{
				base.OnCreateControl ();
				for(int i = 0; i < numberControls; i++)
				{
					for(int j = 0; j < 8; j++)
					{
						data[i,j] = new PresetData();
					}
				}
			}

	}
}
