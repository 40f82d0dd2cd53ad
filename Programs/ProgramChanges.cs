/*
 * Edits a grid that maps single characters to up to sixteen MIDI program numbers and sends those
 * program changes when ProcessKey receives a matching character. Each grid row is a Key cell
 * followed by PC1 to PC16, and PCn is sent on zero-based channel n-1. The Data property converts
 * between those rows and ProgramChangeData items. Sending starts once initMidi has supplied a
 * sender, and pauses while any row is being edited, which the edit handlers track in inEdit. The
 * expander toggles the control between its laid-out bounds and a larger fixed size, restoring the
 * saved bounds when collapsed.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using Xceed.Grid;
using Xceed.UI;
using Multimedia.Midi;

namespace Programs
{
	/// <summary>
	/// Summary description for ProgramChanges.
	/// </summary>
	public class ProgramChanges : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Min is the collapsed layout and Max the expanded one; expander_Click flips between them.
		/// </summary>
		private enum States
		{
			Min,
			Max
		};

		private States				currentState = States.Min;
		/// <summary>
		/// lOrg, tOrg, wOrg and hOrg hold the bounds captured on expanding, and are read back on
		/// collapsing.
		/// </summary>
		private int					lOrg;
		private int					tOrg;
		private int					wOrg;
		private int					hOrg;
		private ArrayList			data = new ArrayList();

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.PictureBox expander;

		public ArrayList Data {
			get {
				// The getter clears and refills the same list on every read, so a list returned by
				// an earlier read also changes.
				data.Clear();
				foreach(DataRow dr in dataGrid.DataRows){
					ProgramChangeData pcd = new ProgramChangeData();
					pcd.Key = dr.Cells[0].Value.ToString();
					// Cells 1 to 16 map to Changes[0] to Changes[15]; for example, cell 3 (PC3)
					// fills Changes[2], and empty cells are skipped.
					for(int i=0;i<16;i++){
						if(dr.Cells[i+1].Value != null)
							pcd.Changes[i] = dr.Cells[i+1].Value.ToString();
					}
					data.Add(pcd);
				}
				return data;
			}
			set {
				// The setter keeps the caller's list as data and rebuilds every grid row from it.
				// Convert.ToChar on a string needs exactly one character, so each Key must be a
				// one-character string.
				data = value;
				dataGrid.DataRows.Clear();
				DataRow row;
				foreach(ProgramChangeData item in data ){
					row = dataGrid.DataRows.AddNew();
					row.Cells[0].Value = Convert.ToChar(item.Key);
					for(int i=0;i<16;i++){
						if(item.Changes[i] != null)
							row.Cells[i+1].Value = Convert.ToInt16(item.Changes[i]);
					}
					row.EndEdit();
				}
			}
		}

		Xceed.Grid.ColumnManagerRow columnManagerRow1;
		Xceed.Grid.DataRow dataRowTemplate1;
		Xceed.Grid.GridControl dataGrid;
		Xceed.Grid.InsertionRow insertionRow1;
		Xceed.Grid.ColumnManagerCell cellcolumnManagerRow1column1;
		Xceed.Grid.InsertionCell cellinsertionRow1column1;
		Xceed.Grid.DataCell celldataRowTemplate1column1;
		Xceed.Grid.ColumnManagerCell cellcolumnManagerRow1column2;
		Xceed.Grid.InsertionCell cellinsertionRow1column2;
		Xceed.Grid.DataCell celldataRowTemplate1column2;
		Xceed.Grid.Column PC1;
		Xceed.Grid.Column PC2;
		Xceed.Grid.ColumnManagerCell cellcolumnManagerRow1column21;
		Xceed.Grid.InsertionCell cellinsertionRow1column21;
		Xceed.Grid.DataCell celldataRowTemplate1column21;
		Xceed.Grid.ColumnManagerCell cellcolumnManagerRow1column22;
		Xceed.Grid.InsertionCell cellinsertionRow1column22;
		Xceed.Grid.DataCell celldataRowTemplate1column22;
		Xceed.Grid.Column PC3;
		Xceed.Grid.ColumnManagerCell cellcolumnManagerRow1column23;
		Xceed.Grid.InsertionCell cellinsertionRow1column23;
		Xceed.Grid.DataCell celldataRowTemplate1column23;
		Xceed.Grid.Column PC4;
		Xceed.Grid.Column PC5;
		Xceed.Grid.ColumnManagerCell cellcolumnManagerRow1column24;
		Xceed.Grid.InsertionCell cellinsertionRow1column24;
		Xceed.Grid.DataCell celldataRowTemplate1column24;
		Xceed.Grid.TextRow textRow1;
		Xceed.Grid.ColumnManagerCell cellcolumnManagerRow1column25;
		Xceed.Grid.InsertionCell cellinsertionRow1column25;
		Xceed.Grid.DataCell celldataRowTemplate1column25;
		Xceed.Grid.Column PC6;
		Xceed.Grid.ColumnManagerCell cellcolumnManagerRow1column26;
		Xceed.Grid.InsertionCell cellinsertionRow1column26;
		Xceed.Grid.DataCell celldataRowTemplate1column26;
		Xceed.Grid.Column PC7;
		Xceed.Grid.Column PC8;
		Xceed.Grid.ColumnManagerCell cellcolumnManagerRow1column27;
		Xceed.Grid.InsertionCell cellinsertionRow1column27;
		Xceed.Grid.DataCell celldataRowTemplate1column27;
		Xceed.Grid.Column PC9;
		Xceed.Grid.ColumnManagerCell cellcolumnManagerRow1column28;
		Xceed.Grid.InsertionCell cellinsertionRow1column28;
		Xceed.Grid.DataCell celldataRowTemplate1column28;
		Xceed.Grid.Column PC10;
		Xceed.Grid.ColumnManagerCell cellcolumnManagerRow1column29;
		Xceed.Grid.InsertionCell cellinsertionRow1column29;
		Xceed.Grid.DataCell celldataRowTemplate1column29;
		Xceed.Grid.ColumnManagerCell cellcolumnManagerRow1column210;
		Xceed.Grid.InsertionCell cellinsertionRow1column210;
		Xceed.Grid.DataCell celldataRowTemplate1column210;
		Xceed.Grid.Column PC11;
		Xceed.Grid.Column PC12;
		Xceed.Grid.ColumnManagerCell cellcolumnManagerRow1column211;
		Xceed.Grid.InsertionCell cellinsertionRow1column211;
		Xceed.Grid.DataCell celldataRowTemplate1column211;
		Xceed.Grid.Column PC13;
		Xceed.Grid.ColumnManagerCell cellcolumnManagerRow1column212;
		Xceed.Grid.InsertionCell cellinsertionRow1column212;
		Xceed.Grid.DataCell celldataRowTemplate1column212;
		Xceed.Grid.ColumnManagerCell cellcolumnManagerRow1column213;
		Xceed.Grid.InsertionCell cellinsertionRow1column213;
		Xceed.Grid.DataCell celldataRowTemplate1column213;
		Xceed.Grid.Column PC14;
		Xceed.Grid.Column PC15;
		Xceed.Grid.ColumnManagerCell cellcolumnManagerRow1column214;
		Xceed.Grid.InsertionCell cellinsertionRow1column214;
		Xceed.Grid.DataCell celldataRowTemplate1column214;
		Xceed.Grid.Column PC16;
		Xceed.Grid.ColumnManagerCell cellcolumnManagerRow1column215;
		Xceed.Grid.InsertionCell cellinsertionRow1column215;
		Xceed.Grid.Column Key;
		Xceed.Grid.DataCell celldataRowTemplate1column215;
		/// <summary>
		/// midiOut is assigned only by initMidi, and outputSet records that this has happened.
		/// </summary>
		IMidiSender		midiOut;
		/// <summary>
		/// inEdit is true while a data row or the insertion row is open for editing, so typing into
		/// the grid does not trigger program changes.
		/// </summary>
		private bool	inEdit;
		private bool	outputSet;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.ImageList imageList1;

		public ProgramChanges()
		{
			InitializeComponent();

			// Licensing code:			
			Xceed.Grid.Licenser.LicenseKey = "YOUR-XCEED-GRID-LICENSE-KEY";

			// The expander sits 3 pixels in from the right edge, level with the grid top; image 0
			// marks the collapsed state.
			expander.Left = this.Width - expander.Width - 3;
			expander.Top = dataGrid.Top;
			expander.Image = imageList1.Images[0];

			inEdit = false;
			outputSet = false;


		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		/// <summary>
		/// Builds a char Key column and sixteen short columns PC1 to PC16, added in that order;
		/// cell indices 0 to 16 in Data and ProcessKey depend on this order. The grid also gets a
		/// title row, a header row and a footer insertion row, and the row template and the
		/// insertion row share the edit handlers.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ProgramChanges));
			this.expander = new System.Windows.Forms.PictureBox();
			this.dataGrid = new Xceed.Grid.GridControl();
			this.Key = new Xceed.Grid.Column();
			this.PC1 = new Xceed.Grid.Column();
			this.PC2 = new Xceed.Grid.Column();
			this.PC3 = new Xceed.Grid.Column();
			this.PC4 = new Xceed.Grid.Column();
			this.PC5 = new Xceed.Grid.Column();
			this.PC6 = new Xceed.Grid.Column();
			this.PC7 = new Xceed.Grid.Column();
			this.PC8 = new Xceed.Grid.Column();
			this.PC9 = new Xceed.Grid.Column();
			this.PC10 = new Xceed.Grid.Column();
			this.PC11 = new Xceed.Grid.Column();
			this.PC12 = new Xceed.Grid.Column();
			this.PC13 = new Xceed.Grid.Column();
			this.PC14 = new Xceed.Grid.Column();
			this.PC15 = new Xceed.Grid.Column();
			this.PC16 = new Xceed.Grid.Column();
			this.dataRowTemplate1 = new Xceed.Grid.DataRow();
			this.celldataRowTemplate1column1 = new Xceed.Grid.DataCell();
			this.celldataRowTemplate1column2 = new Xceed.Grid.DataCell();
			this.celldataRowTemplate1column21 = new Xceed.Grid.DataCell();
			this.celldataRowTemplate1column22 = new Xceed.Grid.DataCell();
			this.celldataRowTemplate1column23 = new Xceed.Grid.DataCell();
			this.celldataRowTemplate1column24 = new Xceed.Grid.DataCell();
			this.celldataRowTemplate1column25 = new Xceed.Grid.DataCell();
			this.celldataRowTemplate1column26 = new Xceed.Grid.DataCell();
			this.celldataRowTemplate1column27 = new Xceed.Grid.DataCell();
			this.celldataRowTemplate1column28 = new Xceed.Grid.DataCell();
			this.celldataRowTemplate1column29 = new Xceed.Grid.DataCell();
			this.celldataRowTemplate1column210 = new Xceed.Grid.DataCell();
			this.celldataRowTemplate1column211 = new Xceed.Grid.DataCell();
			this.celldataRowTemplate1column212 = new Xceed.Grid.DataCell();
			this.celldataRowTemplate1column213 = new Xceed.Grid.DataCell();
			this.celldataRowTemplate1column214 = new Xceed.Grid.DataCell();
			this.celldataRowTemplate1column215 = new Xceed.Grid.DataCell();
			this.textRow1 = new Xceed.Grid.TextRow();
			this.columnManagerRow1 = new Xceed.Grid.ColumnManagerRow();
			this.cellcolumnManagerRow1column1 = new Xceed.Grid.ColumnManagerCell();
			this.cellcolumnManagerRow1column2 = new Xceed.Grid.ColumnManagerCell();
			this.cellcolumnManagerRow1column21 = new Xceed.Grid.ColumnManagerCell();
			this.cellcolumnManagerRow1column22 = new Xceed.Grid.ColumnManagerCell();
			this.cellcolumnManagerRow1column23 = new Xceed.Grid.ColumnManagerCell();
			this.cellcolumnManagerRow1column24 = new Xceed.Grid.ColumnManagerCell();
			this.cellcolumnManagerRow1column25 = new Xceed.Grid.ColumnManagerCell();
			this.cellcolumnManagerRow1column26 = new Xceed.Grid.ColumnManagerCell();
			this.cellcolumnManagerRow1column27 = new Xceed.Grid.ColumnManagerCell();
			this.cellcolumnManagerRow1column28 = new Xceed.Grid.ColumnManagerCell();
			this.cellcolumnManagerRow1column29 = new Xceed.Grid.ColumnManagerCell();
			this.cellcolumnManagerRow1column210 = new Xceed.Grid.ColumnManagerCell();
			this.cellcolumnManagerRow1column211 = new Xceed.Grid.ColumnManagerCell();
			this.cellcolumnManagerRow1column212 = new Xceed.Grid.ColumnManagerCell();
			this.cellcolumnManagerRow1column213 = new Xceed.Grid.ColumnManagerCell();
			this.cellcolumnManagerRow1column214 = new Xceed.Grid.ColumnManagerCell();
			this.cellcolumnManagerRow1column215 = new Xceed.Grid.ColumnManagerCell();
			this.insertionRow1 = new Xceed.Grid.InsertionRow();
			this.cellinsertionRow1column1 = new Xceed.Grid.InsertionCell();
			this.cellinsertionRow1column2 = new Xceed.Grid.InsertionCell();
			this.cellinsertionRow1column21 = new Xceed.Grid.InsertionCell();
			this.cellinsertionRow1column22 = new Xceed.Grid.InsertionCell();
			this.cellinsertionRow1column23 = new Xceed.Grid.InsertionCell();
			this.cellinsertionRow1column24 = new Xceed.Grid.InsertionCell();
			this.cellinsertionRow1column25 = new Xceed.Grid.InsertionCell();
			this.cellinsertionRow1column26 = new Xceed.Grid.InsertionCell();
			this.cellinsertionRow1column27 = new Xceed.Grid.InsertionCell();
			this.cellinsertionRow1column28 = new Xceed.Grid.InsertionCell();
			this.cellinsertionRow1column29 = new Xceed.Grid.InsertionCell();
			this.cellinsertionRow1column210 = new Xceed.Grid.InsertionCell();
			this.cellinsertionRow1column211 = new Xceed.Grid.InsertionCell();
			this.cellinsertionRow1column212 = new Xceed.Grid.InsertionCell();
			this.cellinsertionRow1column213 = new Xceed.Grid.InsertionCell();
			this.cellinsertionRow1column214 = new Xceed.Grid.InsertionCell();
			this.cellinsertionRow1column215 = new Xceed.Grid.InsertionCell();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataRowTemplate1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.columnManagerRow1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.insertionRow1)).BeginInit();
			this.SuspendLayout();
			// 
			// expander
			// 
			this.expander.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.expander.BackColor = System.Drawing.Color.WhiteSmoke;
			this.expander.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.expander.Location = new System.Drawing.Point(505, 4);
			this.expander.Name = "expander";
			this.expander.Size = new System.Drawing.Size(12, 12);
			this.expander.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.expander.TabIndex = 3;
			this.expander.TabStop = false;
			this.toolTip1.SetToolTip(this.expander, "Minimize/Maximize control");
			this.expander.Click += new System.EventHandler(expander_Click);
			// 
			// dataGrid
			// 
			this.dataGrid.BackColor = System.Drawing.Color.Azure;
			this.dataGrid.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.dataGrid.Columns.Add(this.Key);
			this.dataGrid.Columns.Add(this.PC1);
			this.dataGrid.Columns.Add(this.PC2);
			this.dataGrid.Columns.Add(this.PC3);
			this.dataGrid.Columns.Add(this.PC4);
			this.dataGrid.Columns.Add(this.PC5);
			this.dataGrid.Columns.Add(this.PC6);
			this.dataGrid.Columns.Add(this.PC7);
			this.dataGrid.Columns.Add(this.PC8);
			this.dataGrid.Columns.Add(this.PC9);
			this.dataGrid.Columns.Add(this.PC10);
			this.dataGrid.Columns.Add(this.PC11);
			this.dataGrid.Columns.Add(this.PC12);
			this.dataGrid.Columns.Add(this.PC13);
			this.dataGrid.Columns.Add(this.PC14);
			this.dataGrid.Columns.Add(this.PC15);
			this.dataGrid.Columns.Add(this.PC16);
			this.dataGrid.DataRowTemplate = this.dataRowTemplate1;
			this.dataGrid.FixedHeaderRows.Add(this.textRow1);
			this.dataGrid.FixedHeaderRows.Add(this.columnManagerRow1);
			this.dataGrid.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.dataGrid.FooterRows.Add(this.insertionRow1);
			this.dataGrid.ForeColor = System.Drawing.Color.Navy;
			this.dataGrid.GridLineBackColor = System.Drawing.Color.Gray;
			this.dataGrid.GridLineColor = System.Drawing.Color.SteelBlue;
			this.dataGrid.GridLineStyle = System.Drawing.Drawing2D.DashStyle.Solid;
			this.dataGrid.InactiveSelectionBackColor = System.Drawing.Color.DarkSlateBlue;
			this.dataGrid.InactiveSelectionForeColor = System.Drawing.Color.White;
			this.dataGrid.Location = new System.Drawing.Point(4, 3);
			this.dataGrid.Name = "dataGrid";
			this.dataGrid.RowSelectorPane.BackColor = System.Drawing.Color.LightSteelBlue;
			this.dataGrid.SelectionBackColor = System.Drawing.Color.Navy;
			this.dataGrid.SelectionForeColor = System.Drawing.Color.White;
			this.dataGrid.SelectionMode = System.Windows.Forms.SelectionMode.One;
			this.dataGrid.Size = new System.Drawing.Size(495, 205);
			this.dataGrid.TabIndex = 4;
			this.toolTip1.SetToolTip(this.dataGrid, "Right click when editing program changes for General Midi Selector");
			this.dataGrid.UIStyle = Xceed.UI.UIStyle.Office2003;
			this.dataGrid.FirstVisibleColumnChanged += new System.EventHandler(this.dataGrid_FirstVisibleColumnChanged);
			// 
			// Key
			// 
			this.Key.CanBeSorted = false;
			this.Key.SortDirection = Xceed.Grid.SortDirection.None;
			this.Key.VisibleIndex = 0;
			this.Key.Width = 35;
			this.Key.Initialize("Key",typeof(char));
			// 
			// PC1
			// 
			this.PC1.CanBeSorted = false;
			this.PC1.HorizontalAlignment = Xceed.Grid.HorizontalAlignment.Center;
			this.PC1.SortDirection = Xceed.Grid.SortDirection.None;
			this.PC1.VisibleIndex = 1;
			this.PC1.Width = 40;
			this.PC1.Initialize("PC1",typeof(short));
			// 
			// PC2
			// 
			this.PC2.CanBeSorted = false;
			this.PC2.HorizontalAlignment = Xceed.Grid.HorizontalAlignment.Center;
			this.PC2.SortDirection = Xceed.Grid.SortDirection.None;
			this.PC2.VisibleIndex = 2;
			this.PC2.Width = 40;
			this.PC2.Initialize("PC2",typeof(short));
			// 
			// PC3
			// 
			this.PC3.CanBeSorted = false;
			this.PC3.HorizontalAlignment = Xceed.Grid.HorizontalAlignment.Center;
			this.PC3.SortDirection = Xceed.Grid.SortDirection.None;
			this.PC3.VisibleIndex = 3;
			this.PC3.Width = 40;
			this.PC3.Initialize("PC3",typeof(short));
			// 
			// PC4
			// 
			this.PC4.CanBeSorted = false;
			this.PC4.HorizontalAlignment = Xceed.Grid.HorizontalAlignment.Center;
			this.PC4.SortDirection = Xceed.Grid.SortDirection.None;
			this.PC4.VisibleIndex = 4;
			this.PC4.Width = 40;
			this.PC4.Initialize("PC4",typeof(short));
			// 
			// PC5
			// 
			this.PC5.CanBeSorted = false;
			this.PC5.VisibleIndex = 5;
			this.PC5.Width = 40;
			this.PC5.Initialize("PC5",typeof(short));
			// 
			// PC6
			// 
			this.PC6.CanBeSorted = false;
			this.PC6.HorizontalAlignment = Xceed.Grid.HorizontalAlignment.Center;
			this.PC6.VisibleIndex = 6;
			this.PC6.Width = 40;
			this.PC6.Initialize("PC6",typeof(short));
			// 
			// PC7
			// 
			this.PC7.CanBeSorted = false;
			this.PC7.HorizontalAlignment = Xceed.Grid.HorizontalAlignment.Center;
			this.PC7.VisibleIndex = 7;
			this.PC7.Width = 40;
			this.PC7.Initialize("PC7",typeof(short));
			// 
			// PC8
			// 
			this.PC8.CanBeSorted = false;
			this.PC8.HorizontalAlignment = Xceed.Grid.HorizontalAlignment.Center;
			this.PC8.VisibleIndex = 8;
			this.PC8.Width = 40;
			this.PC8.Initialize("PC8",typeof(short));
			// 
			// PC9
			// 
			this.PC9.CanBeSorted = false;
			this.PC9.HorizontalAlignment = Xceed.Grid.HorizontalAlignment.Center;
			this.PC9.VisibleIndex = 9;
			this.PC9.Width = 40;
			this.PC9.Initialize("PC9",typeof(short));
			// 
			// PC10
			// 
			this.PC10.CanBeSorted = false;
			this.PC10.HorizontalAlignment = Xceed.Grid.HorizontalAlignment.Center;
			this.PC10.VisibleIndex = 10;
			this.PC10.Width = 40;
			this.PC10.Initialize("PC10",typeof(short));
			// 
			// PC11
			// 
			this.PC11.CanBeSorted = false;
			this.PC11.HorizontalAlignment = Xceed.Grid.HorizontalAlignment.Center;
			this.PC11.VisibleIndex = 11;
			this.PC11.Width = 40;
			this.PC11.Initialize("PC11",typeof(short));
			// 
			// PC12
			// 
			this.PC12.CanBeSorted = false;
			this.PC12.HorizontalAlignment = Xceed.Grid.HorizontalAlignment.Center;
			this.PC12.VisibleIndex = 12;
			this.PC12.Width = 40;
			this.PC12.Initialize("PC12",typeof(short));
			// 
			// PC13
			// 
			this.PC13.CanBeSorted = false;
			this.PC13.HorizontalAlignment = Xceed.Grid.HorizontalAlignment.Center;
			this.PC13.VisibleIndex = 13;
			this.PC13.Width = 40;
			this.PC13.Initialize("PC13",typeof(short));
			// 
			// PC14
			// 
			this.PC14.CanBeSorted = false;
			this.PC14.HorizontalAlignment = Xceed.Grid.HorizontalAlignment.Center;
			this.PC14.VisibleIndex = 14;
			this.PC14.Width = 40;
			this.PC14.Initialize("PC14",typeof(short));
			// 
			// PC15
			// 
			this.PC15.CanBeSorted = false;
			this.PC15.HorizontalAlignment = Xceed.Grid.HorizontalAlignment.Center;
			this.PC15.VisibleIndex = 15;
			this.PC15.Width = 40;
			this.PC15.Initialize("PC15",typeof(short));
			// 
			// PC16
			// 
			this.PC16.CanBeSorted = false;
			this.PC16.HorizontalAlignment = Xceed.Grid.HorizontalAlignment.Center;
			this.PC16.VisibleIndex = 16;
			this.PC16.Width = 40;
			this.PC16.Initialize("PC16",typeof(short));
			// 
			// dataRowTemplate1
			// 
			this.dataRowTemplate1.Cells.Add(this.celldataRowTemplate1column1);
			this.dataRowTemplate1.Cells.Add(this.celldataRowTemplate1column2);
			this.dataRowTemplate1.Cells.Add(this.celldataRowTemplate1column21);
			this.dataRowTemplate1.Cells.Add(this.celldataRowTemplate1column22);
			this.dataRowTemplate1.Cells.Add(this.celldataRowTemplate1column23);
			this.dataRowTemplate1.Cells.Add(this.celldataRowTemplate1column24);
			this.dataRowTemplate1.Cells.Add(this.celldataRowTemplate1column25);
			this.dataRowTemplate1.Cells.Add(this.celldataRowTemplate1column26);
			this.dataRowTemplate1.Cells.Add(this.celldataRowTemplate1column27);
			this.dataRowTemplate1.Cells.Add(this.celldataRowTemplate1column28);
			this.dataRowTemplate1.Cells.Add(this.celldataRowTemplate1column29);
			this.dataRowTemplate1.Cells.Add(this.celldataRowTemplate1column210);
			this.dataRowTemplate1.Cells.Add(this.celldataRowTemplate1column211);
			this.dataRowTemplate1.Cells.Add(this.celldataRowTemplate1column212);
			this.dataRowTemplate1.Cells.Add(this.celldataRowTemplate1column213);
			this.dataRowTemplate1.Cells.Add(this.celldataRowTemplate1column214);
			this.dataRowTemplate1.Cells.Add(this.celldataRowTemplate1column215);
			this.dataRowTemplate1.EditBegun += new System.EventHandler(this.dataRowTemplate1_EditBegun);
			this.dataRowTemplate1.EditCanceled += new System.EventHandler(this.dataRowTemplate1_EditEnded);
			this.dataRowTemplate1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataRowTemplate1_KeyDown);
			this.dataRowTemplate1.EditEnded += new System.EventHandler(this.dataRowTemplate1_EditEnded);
			// 
			// celldataRowTemplate1column1
			// 
			this.celldataRowTemplate1column1.ValidationError += new Xceed.Grid.CellValidationErrorEventHandler(this.cells_ValidationError);
			this.celldataRowTemplate1column1.Initialize("Key");
			// 
			// celldataRowTemplate1column2
			// 
			this.celldataRowTemplate1column2.ValidationError += new Xceed.Grid.CellValidationErrorEventHandler(this.cells_ValidationError);
			this.celldataRowTemplate1column2.Initialize("PC1");
			// 
			// celldataRowTemplate1column21
			// 
			this.celldataRowTemplate1column21.ValidationError += new Xceed.Grid.CellValidationErrorEventHandler(this.cells_ValidationError);
			this.celldataRowTemplate1column21.Initialize("PC2");
			// 
			// celldataRowTemplate1column22
			// 
			this.celldataRowTemplate1column22.ValidationError += new Xceed.Grid.CellValidationErrorEventHandler(this.cells_ValidationError);
			this.celldataRowTemplate1column22.Initialize("PC3");
			// 
			// celldataRowTemplate1column23
			// 
			this.celldataRowTemplate1column23.ValidationError += new Xceed.Grid.CellValidationErrorEventHandler(this.cells_ValidationError);
			this.celldataRowTemplate1column23.Initialize("PC4");
			// 
			// celldataRowTemplate1column24
			// 
			this.celldataRowTemplate1column24.ValidationError += new Xceed.Grid.CellValidationErrorEventHandler(this.cells_ValidationError);
			this.celldataRowTemplate1column24.Initialize("PC5");
			// 
			// celldataRowTemplate1column25
			// 
			this.celldataRowTemplate1column25.ValidationError += new Xceed.Grid.CellValidationErrorEventHandler(this.cells_ValidationError);
			this.celldataRowTemplate1column25.Initialize("PC6");
			// 
			// celldataRowTemplate1column26
			// 
			this.celldataRowTemplate1column26.ValidationError += new Xceed.Grid.CellValidationErrorEventHandler(this.cells_ValidationError);
			this.celldataRowTemplate1column26.Initialize("PC7");
			// 
			// celldataRowTemplate1column27
			// 
			this.celldataRowTemplate1column27.ValidationError += new Xceed.Grid.CellValidationErrorEventHandler(this.cells_ValidationError);
			this.celldataRowTemplate1column27.Initialize("PC8");
			// 
			// celldataRowTemplate1column28
			// 
			this.celldataRowTemplate1column28.ValidationError += new Xceed.Grid.CellValidationErrorEventHandler(this.cells_ValidationError);
			this.celldataRowTemplate1column28.Initialize("PC9");
			// 
			// celldataRowTemplate1column29
			// 
			this.celldataRowTemplate1column29.ValidationError += new Xceed.Grid.CellValidationErrorEventHandler(this.cells_ValidationError);
			this.celldataRowTemplate1column29.Initialize("PC10");
			// 
			// celldataRowTemplate1column210
			// 
			this.celldataRowTemplate1column210.ValidationError += new Xceed.Grid.CellValidationErrorEventHandler(this.cells_ValidationError);
			this.celldataRowTemplate1column210.Initialize("PC11");
			// 
			// celldataRowTemplate1column211
			// 
			this.celldataRowTemplate1column211.ValidationError += new Xceed.Grid.CellValidationErrorEventHandler(this.cells_ValidationError);
			this.celldataRowTemplate1column211.Initialize("PC12");
			// 
			// celldataRowTemplate1column212
			// 
			this.celldataRowTemplate1column212.ValidationError += new Xceed.Grid.CellValidationErrorEventHandler(this.cells_ValidationError);
			this.celldataRowTemplate1column212.Initialize("PC13");
			// 
			// celldataRowTemplate1column213
			// 
			this.celldataRowTemplate1column213.ValidationError += new Xceed.Grid.CellValidationErrorEventHandler(this.cells_ValidationError);
			this.celldataRowTemplate1column213.Initialize("PC14");
			// 
			// celldataRowTemplate1column214
			// 
			this.celldataRowTemplate1column214.ValidationError += new Xceed.Grid.CellValidationErrorEventHandler(this.cells_ValidationError);
			this.celldataRowTemplate1column214.Initialize("PC15");
			// 
			// celldataRowTemplate1column215
			// 
			this.celldataRowTemplate1column215.ValidationError += new Xceed.Grid.CellValidationErrorEventHandler(this.cells_ValidationError);
			this.celldataRowTemplate1column215.Initialize("PC16");
			// 
			// textRow1
			// 
			this.textRow1.BackColor = System.Drawing.Color.Navy;
			this.textRow1.CanBeCurrent = false;
			this.textRow1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textRow1.ForeColor = System.Drawing.Color.Azure;
			this.textRow1.ReadOnly = true;
			this.textRow1.Text = "Program Changes";
			// 
			// columnManagerRow1
			// 
			this.columnManagerRow1.BackColor = System.Drawing.Color.MidnightBlue;
			this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column1);
			this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column2);
			this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column21);
			this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column22);
			this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column23);
			this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column24);
			this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column25);
			this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column26);
			this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column27);
			this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column28);
			this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column29);
			this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column210);
			this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column211);
			this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column212);
			this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column213);
			this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column214);
			this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column215);
			this.columnManagerRow1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this.columnManagerRow1.ForeColor = System.Drawing.Color.Navy;
			this.columnManagerRow1.RowSelector.BackColor = System.Drawing.Color.LightSkyBlue;
			// 
			// cellcolumnManagerRow1column1
			// 
			this.cellcolumnManagerRow1column1.Initialize("Key");
			// 
			// cellcolumnManagerRow1column2
			// 
			this.cellcolumnManagerRow1column2.Initialize("PC1");
			// 
			// cellcolumnManagerRow1column21
			// 
			this.cellcolumnManagerRow1column21.Initialize("PC2");
			// 
			// cellcolumnManagerRow1column22
			// 
			this.cellcolumnManagerRow1column22.Initialize("PC3");
			// 
			// cellcolumnManagerRow1column23
			// 
			this.cellcolumnManagerRow1column23.Initialize("PC4");
			// 
			// cellcolumnManagerRow1column24
			// 
			this.cellcolumnManagerRow1column24.Initialize("PC5");
			// 
			// cellcolumnManagerRow1column25
			// 
			this.cellcolumnManagerRow1column25.Initialize("PC6");
			// 
			// cellcolumnManagerRow1column26
			// 
			this.cellcolumnManagerRow1column26.Initialize("PC7");
			// 
			// cellcolumnManagerRow1column27
			// 
			this.cellcolumnManagerRow1column27.Initialize("PC8");
			// 
			// cellcolumnManagerRow1column28
			// 
			this.cellcolumnManagerRow1column28.Initialize("PC9");
			// 
			// cellcolumnManagerRow1column29
			// 
			this.cellcolumnManagerRow1column29.Initialize("PC10");
			// 
			// cellcolumnManagerRow1column210
			// 
			this.cellcolumnManagerRow1column210.Initialize("PC11");
			// 
			// cellcolumnManagerRow1column211
			// 
			this.cellcolumnManagerRow1column211.Initialize("PC12");
			// 
			// cellcolumnManagerRow1column212
			// 
			this.cellcolumnManagerRow1column212.Initialize("PC13");
			// 
			// cellcolumnManagerRow1column213
			// 
			this.cellcolumnManagerRow1column213.Initialize("PC14");
			// 
			// cellcolumnManagerRow1column214
			// 
			this.cellcolumnManagerRow1column214.Initialize("PC15");
			// 
			// cellcolumnManagerRow1column215
			// 
			this.cellcolumnManagerRow1column215.Initialize("PC16");
			// 
			// insertionRow1
			// 
			this.insertionRow1.Cells.Add(this.cellinsertionRow1column1);
			this.insertionRow1.Cells.Add(this.cellinsertionRow1column2);
			this.insertionRow1.Cells.Add(this.cellinsertionRow1column21);
			this.insertionRow1.Cells.Add(this.cellinsertionRow1column22);
			this.insertionRow1.Cells.Add(this.cellinsertionRow1column23);
			this.insertionRow1.Cells.Add(this.cellinsertionRow1column24);
			this.insertionRow1.Cells.Add(this.cellinsertionRow1column25);
			this.insertionRow1.Cells.Add(this.cellinsertionRow1column26);
			this.insertionRow1.Cells.Add(this.cellinsertionRow1column27);
			this.insertionRow1.Cells.Add(this.cellinsertionRow1column28);
			this.insertionRow1.Cells.Add(this.cellinsertionRow1column29);
			this.insertionRow1.Cells.Add(this.cellinsertionRow1column210);
			this.insertionRow1.Cells.Add(this.cellinsertionRow1column211);
			this.insertionRow1.Cells.Add(this.cellinsertionRow1column212);
			this.insertionRow1.Cells.Add(this.cellinsertionRow1column213);
			this.insertionRow1.Cells.Add(this.cellinsertionRow1column214);
			this.insertionRow1.Cells.Add(this.cellinsertionRow1column215);
			this.insertionRow1.Height = 26;
			this.insertionRow1.EditBegun += new System.EventHandler(this.dataRowTemplate1_EditBegun);
			this.insertionRow1.EditCanceled += new System.EventHandler(this.dataRowTemplate1_EditEnded);
			this.insertionRow1.EditEnded += new System.EventHandler(this.dataRowTemplate1_EditEnded);
			this.insertionRow1.EndingEdit += new System.ComponentModel.CancelEventHandler(this.insertionRow1_EndingEdit);
			// 
			// cellinsertionRow1column1
			// 
			this.cellinsertionRow1column1.Initialize("Key");
			// 
			// cellinsertionRow1column2
			// 
			this.cellinsertionRow1column2.Initialize("PC1");
			// 
			// cellinsertionRow1column21
			// 
			this.cellinsertionRow1column21.Initialize("PC2");
			// 
			// cellinsertionRow1column22
			// 
			this.cellinsertionRow1column22.Initialize("PC3");
			// 
			// cellinsertionRow1column23
			// 
			this.cellinsertionRow1column23.Initialize("PC4");
			// 
			// cellinsertionRow1column24
			// 
			this.cellinsertionRow1column24.Initialize("PC5");
			// 
			// cellinsertionRow1column25
			// 
			this.cellinsertionRow1column25.Initialize("PC6");
			// 
			// cellinsertionRow1column26
			// 
			this.cellinsertionRow1column26.Initialize("PC7");
			// 
			// cellinsertionRow1column27
			// 
			this.cellinsertionRow1column27.Initialize("PC8");
			// 
			// cellinsertionRow1column28
			// 
			this.cellinsertionRow1column28.Initialize("PC9");
			// 
			// cellinsertionRow1column29
			// 
			this.cellinsertionRow1column29.Initialize("PC10");
			// 
			// cellinsertionRow1column210
			// 
			this.cellinsertionRow1column210.Initialize("PC11");
			// 
			// cellinsertionRow1column211
			// 
			this.cellinsertionRow1column211.Initialize("PC12");
			// 
			// cellinsertionRow1column212
			// 
			this.cellinsertionRow1column212.Initialize("PC13");
			// 
			// cellinsertionRow1column213
			// 
			this.cellinsertionRow1column213.Initialize("PC14");
			// 
			// cellinsertionRow1column214
			// 
			this.cellinsertionRow1column214.Initialize("PC15");
			// 
			// cellinsertionRow1column215
			// 
			this.cellinsertionRow1column215.Initialize("PC16");
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ProgramChanges
			// 
			this.BackColor = System.Drawing.Color.Gainsboro;
			this.Controls.Add(this.dataGrid);
			this.Controls.Add(this.expander);
			this.Name = "ProgramChanges";
			this.Size = new System.Drawing.Size(524, 236);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataRowTemplate1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.columnManagerRow1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.insertionRow1)).EndInit();
			this.ResumeLayout(false);

		}
		/// <summary>
		/// Process character from keyboard to send program change
		/// </summary>
		/// <param name="keyCode">key code</param>
		public void ProcessKey(char keyCode)
		{
			// Nothing is sent before initMidi has been called or while a row edit is open.
			if(!inEdit & outputSet){
				// One message is reused for the whole call, with its channel and Data1 overwritten
				// before each send.
				ChannelMessage cm = new ChannelMessage(ChannelCommand.ProgramChange);
				string keyText = keyCode.ToString();
				foreach(DataRow dr in dataGrid.DataRows){
					// Every row whose key matches is applied, so duplicate keys send all of their
					// changes.
					if(Convert.ToString(dr.Cells[0].Value) == keyText){
						for(int i=1;i<17;i++){
							if(dr.Cells[i].Value != null){
								// For example, a PC10 cell holding 40 sends program 40 on channel
								// 9, because the column index minus one gives the zero-based
								// channel.
								cm.MidiChannel = i-1;
								cm.Data1 = int.Parse(dr.Cells[i].Value.ToString());
								midiOut.Send(cm);
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Controls tool tips display
		/// </summary>
		/// <param name="tv">true = display tool ttips</param>
		public void ToolTip(bool tv)
		{
			toolTip1.Active = tv;
		}

		/// <summary>
		/// Pass the midi out object to this class
		/// </summary>
		/// <param name="midiSender"></param>
		public void initMidi(IMidiSender midiSender)
		{
			// ProcessKey sends only after this call has stored a sender.
			midiOut = midiSender;
			outputSet = true;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
			// Our border:
			Pen borderPen = new Pen(System.Drawing.Color.LightSlateGray, 2.0F);
			// The border is drawn after the base paint so that it lies on top, and the pen is
			// disposed straight away.
			e.Graphics.DrawRectangle(borderPen, 0, 0, this.Width, this.Height);
			borderPen.Dispose();
		}

		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			base.OnPaintBackground (pevent);
		}
		private void expander_Click(object sender, System.EventArgs e)
		{

			if(currentState == States.Min){
				currentState = States.Max;
				expander.Image = imageList1.Images[1];
				// The bounds before expanding (after the form's scaling) are the collapsed layout
				// that the second click restores.
				lOrg = this.Left;
				tOrg = this.Top;
				wOrg = this.Width;
				hOrg = this.Height;
				// BringToFront lets the enlarged control overlap its siblings.
				this.BringToFront();
				// The expanded size is fixed rather than derived from the saved bounds.
				this.Width = 715;
				this.Height = 264;
			} else {
				currentState = States.Min;
				expander.Image = imageList1.Images[0];
				// Collapsing restores the position and size recorded on expanding.
				this.Left = lOrg;
				this.Top = tOrg;
				this.Width = wOrg;
				this.Height = hOrg;
			}
			// Invalidate repaints the border at the new size.
			this.Invalidate();
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl ();
			// The grid fills the height minus 6 pixels and stops 2 pixels left of the expander.
			dataGrid.Height = this.Height - 6;
			dataGrid.Width = expander.Left - dataGrid.Left - 2;

			// Starting at 1 skips Key, so with 17 columns the loop covers PC1 to PC16 and limits
			// each one to 0 to 127.
			for (int i = 1 ; i < dataGrid.Columns.Count ; i++) {
				dataGrid.Columns["PC" + i.ToString()].CellEditor = new Xceed.Grid.NumericEditor(0, 127);
			}

			dataGrid.Columns["Key"].CellEditor = new Xceed.Grid.SingleChar();
			
		}

		/// <summary>
		/// This repeats the OnCreateControl sizing so the grid follows every resize, including the
		/// ones made by expander_Click.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			dataGrid.Height = this.Height - 6;
			dataGrid.Width = expander.Left - dataGrid.Left - 2;
		}

		private void cells_ValidationError(object sender, Xceed.Grid.CellValidationErrorEventArgs e)
		{
			// The message names the rejected value and the field of the cell that raised the
			// error.
			MessageBox.Show(e.Value.ToString() + " is not a valid value for " + ((Xceed.Grid.DataCell)sender).FieldName);
			e.CancelEdit = false;
		}

		private void dataGrid_FirstVisibleColumnChanged(object sender, System.EventArgs e)
		{
			// Moving Key to the first visible index keeps it as the left-most column while the
			// grid scrolls horizontally.
			if( dataGrid.FirstVisibleColumn != null && dataGrid.FirstVisibleColumn != dataGrid.Columns["Key"] )
				dataGrid.Columns["Key"].VisibleIndex = dataGrid.FirstVisibleColumn.VisibleIndex;
		}

		private void dataRowTemplate1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Delete removes only the row that raised the event, and only when the sender is a
			// DataRow.
			if( e.KeyData == Keys.Delete ){
				if( sender is DataRow )
					((DataRow)sender).Remove();
			}
		}

		private void dataRowTemplate1_EditBegun(object sender, System.EventArgs e)
		{
			// This handler is wired to EditBegun on both the row template and the insertion row.
			inEdit = true;
		}

		private void dataRowTemplate1_EditEnded(object sender, System.EventArgs e)
		{
			// This handler serves both EditEnded and EditCanceled, so a cancelled edit also
			// re-enables sending.
			inEdit = false;
		}

		private void insertionRow1_EndingEdit(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The insertion row clears the flag on EndingEdit, before its edit has fully ended.
			inEdit = false;
		}
	}
}
