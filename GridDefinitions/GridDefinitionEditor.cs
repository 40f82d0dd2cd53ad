/*
 * Edits a GridDefinition through a dialog. The constructor copies the definition's name, transpose
 * and trigger character into the controls. OnLoad sets up the two grid columns and adds one row
 * for each stored program-change message. The Close button handler writes every grid row and field
 * back into the same object. The grid shows channels 1-based while the messages hold them 0-based,
 * so loading adds one and saving subtracts one.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Xceed.Grid;

namespace GridDefinitions
{
	/// <summary>
	/// Summary description for GridDefinitionEditor.
	/// </summary>
	public class GridDefinitionEditor : System.Windows.Forms.Form
	{
		private BitmapButton.BitmapButton buttonOkay;
		/// <summary>
		/// The definition under edit; it is set by the constructor and written back to only by
		/// buttonOkay_Click.
		/// </summary>
		private GridDefinition myEdit;
		private System.Windows.Forms.TextBox nameEdit;
		private System.Windows.Forms.Label label1;
		private Xceed.Grid.GridControl gridControl1;
		private Xceed.Grid.ColumnManagerRow columnManagerRow1;
		private Xceed.Grid.DataRow dataRowTemplate1;
		private Xceed.Grid.InsertionRow insertionRow1;
		private Xceed.Grid.TextRow textRow1;
		private Xceed.Grid.Column column1;
		private Xceed.Grid.ColumnManagerCell cellcolumnManagerRow1column1;
		private Xceed.Grid.DataCell celldataRowTemplate1column1;
		private Xceed.Grid.InsertionCell cellinsertionRow1column1;
		private Xceed.Grid.Column column2;
		private Xceed.Grid.ColumnManagerCell cellcolumnManagerRow1column2;
		private Xceed.Grid.DataCell celldataRowTemplate1column2;
		private Xceed.Grid.InsertionCell cellinsertionRow1column2;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown transposeUpDown;
		private System.Windows.Forms.Label label3;
		private SingleChar triggerKey;
		private System.Windows.Forms.ToolTip toolTip1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public GridDefinitionEditor(GridDefinition theDef)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			Xceed.Grid.Licenser.LicenseKey = "XXXXX-XXXXX-XXXXX-XXXX";
			myEdit = theDef;
			this.nameEdit.Text = myEdit.MyName;
			// The -24..24 range is already set by InitializeComponent, so a stored transpose
			// outside it makes NumericUpDown throw ArgumentOutOfRangeException here.
			this.transposeUpDown.Value = myEdit.Transpose;
			this.triggerKey.Text = myEdit.Trigger.ToString();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
  	{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.buttonOkay = new BitmapButton.BitmapButton();
			this.nameEdit = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.gridControl1 = new Xceed.Grid.GridControl();
			this.column1 = new Xceed.Grid.Column();
			this.column2 = new Xceed.Grid.Column();
			this.dataRowTemplate1 = new Xceed.Grid.DataRow();
			this.celldataRowTemplate1column1 = new Xceed.Grid.DataCell();
			this.celldataRowTemplate1column2 = new Xceed.Grid.DataCell();
			this.textRow1 = new Xceed.Grid.TextRow();
			this.columnManagerRow1 = new Xceed.Grid.ColumnManagerRow();
			this.cellcolumnManagerRow1column1 = new Xceed.Grid.ColumnManagerCell();
			this.cellcolumnManagerRow1column2 = new Xceed.Grid.ColumnManagerCell();
			this.insertionRow1 = new Xceed.Grid.InsertionRow();
			this.cellinsertionRow1column1 = new Xceed.Grid.InsertionCell();
			this.cellinsertionRow1column2 = new Xceed.Grid.InsertionCell();
			this.label2 = new System.Windows.Forms.Label();
			this.transposeUpDown = new System.Windows.Forms.NumericUpDown();
			this.label3 = new System.Windows.Forms.Label();
			this.triggerKey = new GridDefinitions.SingleChar();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataRowTemplate1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.columnManagerRow1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.insertionRow1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.transposeUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonOkay
			// 
			this.buttonOkay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonOkay.BorderColor = System.Drawing.Color.DarkBlue;
			this.buttonOkay.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOkay.FocusRectangleEnabled = false;
			this.buttonOkay.Image = null;
			this.buttonOkay.ImageBorderColor = System.Drawing.Color.DeepSkyBlue;
			this.buttonOkay.ImageBorderEnabled = true;
			this.buttonOkay.ImageDropShadow = true;
			this.buttonOkay.ImageFocused = null;
			this.buttonOkay.ImageInactive = null;
			this.buttonOkay.ImageMouseOver = null;
			this.buttonOkay.ImageNormal = null;
			this.buttonOkay.ImagePressed = null;
			this.buttonOkay.InnerBorderColor = System.Drawing.Color.LightGray;
			this.buttonOkay.InnerBorderColor_Focus = System.Drawing.Color.LightBlue;
			this.buttonOkay.InnerBorderColor_MouseOver = System.Drawing.Color.DeepSkyBlue;
			this.buttonOkay.Location = new System.Drawing.Point(68, 264);
			this.buttonOkay.Name = "buttonOkay";
			this.buttonOkay.OffsetPressedContent = true;
			this.buttonOkay.Padding = 5;
			this.buttonOkay.StretchImage = false;
			this.buttonOkay.TabIndex = 0;
			this.buttonOkay.Text = "Close";
			this.buttonOkay.TextDropShadow = true;
			this.buttonOkay.Click += new System.EventHandler(this.buttonOkay_Click);
			// 
			// nameEdit
			// 
			this.nameEdit.BackColor = System.Drawing.Color.White;
			this.nameEdit.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.nameEdit.Location = new System.Drawing.Point(61, 8);
			this.nameEdit.Name = "nameEdit";
			this.nameEdit.Size = new System.Drawing.Size(128, 21);
			this.nameEdit.TabIndex = 1;
			this.nameEdit.Text = "";
			this.toolTip1.SetToolTip(this.nameEdit, "Grid Definition name");
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(21, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(40, 24);
			this.label1.TabIndex = 2;
			this.label1.Text = "Name";
			// 
			// gridControl1
			// 
			this.gridControl1.BackColor = System.Drawing.Color.Azure;
			this.gridControl1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.gridControl1.Columns.Add(this.column1);
			this.gridControl1.Columns.Add(this.column2);
			this.gridControl1.DataRowTemplate = this.dataRowTemplate1;
			this.gridControl1.FixedHeaderRows.Add(this.textRow1);
			this.gridControl1.FixedHeaderRows.Add(this.columnManagerRow1);
			this.gridControl1.FooterRows.Add(this.insertionRow1);
			this.gridControl1.GridLineBackColor = System.Drawing.Color.Gray;
			this.gridControl1.GridLineColor = System.Drawing.Color.SteelBlue;
			this.gridControl1.InactiveSelectionBackColor = System.Drawing.Color.Azure;
			this.gridControl1.InactiveSelectionForeColor = System.Drawing.Color.Navy;
			this.gridControl1.Location = new System.Drawing.Point(21, 80);
			this.gridControl1.Name = "gridControl1";
			this.gridControl1.SelectionBackColor = System.Drawing.Color.Navy;
			this.gridControl1.SelectionForeColor = System.Drawing.Color.Azure;
			this.gridControl1.Size = new System.Drawing.Size(168, 176);
			this.gridControl1.TabIndex = 3;
			this.toolTip1.SetToolTip(this.gridControl1, "Program changes for grid activation - right click when editing for General Midi p" +
				"rogram selector");
			// 
			// column1
			// 
			this.column1.CanBeGrouped = false;
			this.column1.CanBeSorted = false;
			this.column1.HorizontalAlignment = Xceed.Grid.HorizontalAlignment.Left;
			this.column1.SortDirection = Xceed.Grid.SortDirection.None;
			this.column1.VisibleIndex = 0;
			this.column1.Width = 74;
			this.column1.Initialize("column1", typeof(int));
			// 
			// column2
			// 
			this.column2.CanBeGrouped = false;
			this.column2.CanBeSorted = false;
			this.column2.HorizontalAlignment = Xceed.Grid.HorizontalAlignment.Left;
			this.column2.SortDirection = Xceed.Grid.SortDirection.None;
			this.column2.VisibleIndex = 1;
			this.column2.Initialize("column2", typeof(int));
			// 
			// dataRowTemplate1
			// 
			this.dataRowTemplate1.Cells.Add(this.celldataRowTemplate1column1);
			this.dataRowTemplate1.Cells.Add(this.celldataRowTemplate1column2);
			this.dataRowTemplate1.RowSelector.BackColor = System.Drawing.Color.Navy;
			this.dataRowTemplate1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataRowTemplate1_KeyDown);
			// 
			// celldataRowTemplate1column1
			// 
			this.celldataRowTemplate1column1.Initialize("column1");
			// 
			// celldataRowTemplate1column2
			// 
			this.celldataRowTemplate1column2.Initialize("column2");
			// 
			// textRow1
			// 
			this.textRow1.BackColor = System.Drawing.Color.Navy;
			this.textRow1.CanBeCurrent = false;
			this.textRow1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textRow1.ForeColor = System.Drawing.Color.Azure;
			this.textRow1.HorizontalAlignment = Xceed.Grid.HorizontalAlignment.Center;
			this.textRow1.ReadOnly = true;
			this.textRow1.Text = "Program Changes";
			// 
			// columnManagerRow1
			// 
			this.columnManagerRow1.BackColor = System.Drawing.Color.MidnightBlue;
			this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column1);
			this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column2);
			this.columnManagerRow1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.columnManagerRow1.ForeColor = System.Drawing.Color.Navy;
			// 
			// cellcolumnManagerRow1column1
			// 
			this.cellcolumnManagerRow1column1.Initialize("column1");
			// 
			// cellcolumnManagerRow1column2
			// 
			this.cellcolumnManagerRow1column2.Initialize("column2");
			// 
			// insertionRow1
			// 
			this.insertionRow1.Cells.Add(this.cellinsertionRow1column1);
			this.insertionRow1.Cells.Add(this.cellinsertionRow1column2);
			this.insertionRow1.RowSelector.BackColor = System.Drawing.Color.Navy;
			// 
			// cellinsertionRow1column1
			// 
			this.cellinsertionRow1column1.Initialize("column1");
			// 
			// cellinsertionRow1column2
			// 
			this.cellinsertionRow1column2.Initialize("column2");
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(21, 32);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 16);
			this.label2.TabIndex = 4;
			this.label2.Text = "Transpose";
			// 
			// transposeUpDown
			// 
			this.transposeUpDown.BackColor = System.Drawing.Color.White;
			this.transposeUpDown.Location = new System.Drawing.Point(96, 32);
			this.transposeUpDown.Maximum = new System.Decimal(new int[] {
																																						24,
																																						0,
																																						0,
																																						0});
			this.transposeUpDown.Minimum = new System.Decimal(new int[] {
																																						24,
																																						0,
																																						0,
																																						-2147483648});
			this.transposeUpDown.Name = "transposeUpDown";
			this.transposeUpDown.Size = new System.Drawing.Size(40, 21);
			this.transposeUpDown.TabIndex = 5;
			this.transposeUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.toolTip1.SetToolTip(this.transposeUpDown, "Transpose amount +-24");
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(21, 56);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(67, 16);
			this.label3.TabIndex = 6;
			this.label3.Text = "Trigger key";
			// 
			// triggerKey
			// 
			this.triggerKey.BackColor = System.Drawing.Color.White;
			this.triggerKey.ForeColor = System.Drawing.Color.Black;
			this.triggerKey.Location = new System.Drawing.Point(96, 56);
			this.triggerKey.Name = "triggerKey";
			this.triggerKey.Size = new System.Drawing.Size(16, 21);
			this.triggerKey.TabIndex = 7;
			this.triggerKey.Text = "";
			this.toolTip1.SetToolTip(this.triggerKey, "Trigger key");
			// 
			// GridDefinitionEditor
			// 
			this.AcceptButton = this.buttonOkay;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.BackColor = System.Drawing.Color.WhiteSmoke;
			this.ClientSize = new System.Drawing.Size(210, 296);
			this.ControlBox = false;
			this.Controls.Add(this.triggerKey);
			this.Controls.Add(this.nameEdit);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.transposeUpDown);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.gridControl1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.buttonOkay);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GridDefinitionEditor";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Grid Definition Editor";
			((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataRowTemplate1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.columnManagerRow1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.insertionRow1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.transposeUpDown)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void dataRowTemplate1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// KeyData includes modifier flags, so only a plain Delete matches; Shift+Delete leaves
			// the row in place.
			if (e.KeyData == Keys.Delete && sender is Xceed.Grid.DataRow)
				((DataRow)sender).Remove();
		}

		/// <summary>
		/// Turns every tooltip on this form on or off together.
		/// </summary>
		public void ToolTip(bool tv)
		{
			this.toolTip1.Active = tv;
		}

		protected override void OnLoad(EventArgs e)
		{
			this.gridControl1.Columns[0].Title = "Channel";
			this.gridControl1.Columns[0].MaxWidth = 64;
			this.gridControl1.Columns[0].BackColor = Color.Azure;
			this.gridControl1.Columns[0].ForeColor = Color.Navy;
			NumericEditor ch = new NumericEditor(1,16);
			ch.EnableGM = false;
			this.gridControl1.Columns[0].CellEditor = ch;
			this.gridControl1.Columns[1].Title = "Program";
			this.gridControl1.Columns[1].MaxWidth = 60;
			this.gridControl1.Columns[1].BackColor = Color.Azure;
			this.gridControl1.Columns[1].ForeColor = Color.Navy;
			NumericEditor data = new NumericEditor(0,127);
			data.EnableGM = true;
			this.gridControl1.Columns[1].CellEditor = data;
			// Channels are shown 1-based, so a message with MidiChannel 9 appears as 10.
			foreach( Multimedia.Midi.ChannelMessage cm in myEdit.ProgramChanges) 
			{
				Xceed.Grid.DataRow dr = this.gridControl1.DataRows.AddNew();
				dr.Cells[0].Value = cm.MidiChannel+1;
				dr.Cells[1].Value = cm.Data1;
				dr.EndEdit();
			}
			// Subscribed after the loop, so these defaults never run while the stored rows are
			// being added.
			this.gridControl1.AddingDataRow += new AddingDataRowEventHandler(grid_AddingDataRow);
			base.OnLoad (e);
		}

		/// <summary>
		/// A new row starts at channel 1 (saved as 0) and program 0, which fall within the editor
		/// ranges 1-16 and 0-127.
		/// </summary>
		private void grid_AddingDataRow(object sender, Xceed.Grid.AddingDataRowEventArgs e)
		{
			e.DataRow.Cells[0].Value = 1;
			e.DataRow.Cells[1].Value = 0;
		}
		
		private void buttonOkay_Click(object sender, System.EventArgs e)
		{
			// The list is cleared first so that it ends up matching the grid's rows in grid order;
			// an empty grid leaves no program changes.
			myEdit.ProgramChanges.Clear();
			foreach( DataRow dr in gridControl1.DataRows)
			{
				Multimedia.Midi.ChannelMessage pc = new Multimedia.Midi.ChannelMessage(Multimedia.Midi.ChannelCommand.ProgramChange);
				// For example, a displayed channel 10 is saved as MidiChannel 9.
				int chan = Convert.ToInt32(dr.Cells[0].Value)-1;
				pc.MidiChannel = chan;
				pc.Data1 = int.Parse(dr.Cells[1].Value.ToString());
				myEdit.ProgramChanges.Add(pc);
			}
			myEdit.Transpose = (int)transposeUpDown.Value;
			myEdit.MyName = this.nameEdit.Text;
			// Convert.ToChar on a string needs exactly one character, so an empty field is
			// replaced by a space rather than throwing.
			if (this.triggerKey.Text.Length == 0)
				this.triggerKey.Text = " ";
			myEdit.Trigger = Convert.ToChar(this.triggerKey.Text);
		}
	}
}
