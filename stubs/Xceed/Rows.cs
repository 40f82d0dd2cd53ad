// Stand-in for the outside grid library's rows and cells: a text row (title band), a column
// manager row (column headers), data rows made from the grid's template row (each copy gets the
// template's cells, values and event handlers) and an insertion row whose entered values become a
// new data row. Cells hold a value and report values that do not convert through ValidationError.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Xceed.Grid
{
	public class RowSelector
	{
		// Empty: the grid's RowSelectorPane colour.
		public Color BackColor { get; set; }
	}

	public class RowSelectorPane
	{
		public Color BackColor { get; set; } = SystemColors.Control;
	}

	public abstract class Row
	{
		internal GridControl grid;

		// 0: from the font. Empty colours and a null font fall back to the grid's.
		public int Height { get; set; }
		public Font Font { get; set; }
		public Color ForeColor { get; set; }
		public Color BackColor { get; set; }
		public RowSelector RowSelector { get; } = new RowSelector();
	}

	public class TextRow : Row
	{
		public string Text { get; set; }
		public bool ReadOnly { get; set; }
		public bool CanBeCurrent { get; set; }
		public HorizontalAlignment HorizontalAlignment { get; set; }
	}

	public abstract class CellRow : Row, ISupportInitialize
	{
		protected CellRow()
		{
			this.Cells = new CellCollection(this);
		}

		public CellCollection Cells { get; private set; }

		void ISupportInitialize.BeginInit()
		{
		}

		void ISupportInitialize.EndInit()
		{
		}
	}

	public class ColumnManagerRow : CellRow
	{
	}

	// A row whose cells the user edits.
	public abstract class EditRow : CellRow
	{
		internal bool editing;

		public event EventHandler EditBegun;
		public event EventHandler EditEnded;
		public event EventHandler EditCanceled;

		internal void CopyEditHandlers(EditRow template)
		{
			this.EditBegun = template.EditBegun;
			this.EditEnded = template.EditEnded;
			this.EditCanceled = template.EditCanceled;
		}

		internal void OnEditBegun()
		{
			this.editing = true;
			if (this.EditBegun != null)
				this.EditBegun(this, EventArgs.Empty);
		}

		internal void OnEditEnded()
		{
			this.editing = false;
			if (this.EditEnded != null)
				this.EditEnded(this, EventArgs.Empty);
		}

		internal void OnEditCanceled()
		{
			this.editing = false;
			if (this.EditCanceled != null)
				this.EditCanceled(this, EventArgs.Empty);
		}
	}

	public class DataRow : EditRow
	{
		// Made by AddNew and not yet in the grid's DataRows.
		internal bool pending;

		public event KeyEventHandler KeyDown;

		internal void OnKeyDown(KeyEventArgs e)
		{
			if (this.KeyDown != null)
				this.KeyDown(this, e);
		}

		// A new row like this template: its cells and values, look and event handlers.
		internal DataRow Copy(GridControl grid)
		{
			DataRow row = new DataRow();
			row.grid = grid;
			row.pending = true;
			row.KeyDown = this.KeyDown;
			row.CopyEditHandlers(this);
			row.Height = this.Height;
			row.Font = this.Font;
			row.ForeColor = this.ForeColor;
			row.BackColor = this.BackColor;
			row.RowSelector.BackColor = this.RowSelector.BackColor;
			foreach (Cell cell in this.Cells)
			{
				DataCell copy = new DataCell();
				copy.Initialize(cell.FieldName);
				copy.CopyFrom(cell);
				row.Cells.Add(copy);
			}
			return row;
		}

		// A row from AddNew joins the grid here.
		public void EndEdit()
		{
			if (this.pending && this.grid != null)
			{
				this.pending = false;
				this.grid.DataRows.list.Add(this);
				this.grid.Invalidate();
			}
		}

		public void Remove()
		{
			if (this.grid != null)
				this.grid.RemoveRow(this);
		}
	}

	public class InsertionRow : EditRow
	{
		// Raised before the entered values become a new data row; Cancel keeps the row in edit.
		public event CancelEventHandler EndingEdit;

		internal void OnEndingEdit(CancelEventArgs e)
		{
			if (this.EndingEdit != null)
				this.EndingEdit(this, e);
		}
	}

	public class RowCollection : IEnumerable
	{
		private readonly GridControl grid;
		private readonly List<Row> list = new List<Row>();

		internal RowCollection(GridControl grid)
		{
			this.grid = grid;
		}

		public void Add(Row row)
		{
			row.grid = this.grid;
			this.list.Add(row);
		}

		public IEnumerator GetEnumerator()
		{
			return this.list.GetEnumerator();
		}
	}

	public class DataRowCollection : IEnumerable
	{
		private readonly GridControl grid;
		internal readonly List<DataRow> list = new List<DataRow>();

		internal DataRowCollection(GridControl grid)
		{
			this.grid = grid;
		}

		public int Count
		{
			get { return this.list.Count; }
		}

		// The new row joins DataRows on its EndEdit.
		public DataRow AddNew()
		{
			return this.grid.DataRowTemplate != null ? this.grid.DataRowTemplate.Copy(this.grid) : new DataRow { grid = this.grid, pending = true };
		}

		public void Clear()
		{
			this.grid.ClearRows();
		}

		public IEnumerator GetEnumerator()
		{
			return this.list.GetEnumerator();
		}
	}

	public abstract class Cell
	{
		private object value;

		public event CellValidationErrorEventHandler ValidationError;

		public string FieldName { get; private set; }
		public Row ParentRow { get; internal set; }

		public object Value
		{
			get { return this.value; }
			set
			{
				this.value = value;
				if (this.ParentRow != null && this.ParentRow.grid != null)
					this.ParentRow.grid.Invalidate();
			}
		}

		public void Initialize(string fieldName)
		{
			this.FieldName = fieldName;
		}

		internal void CopyFrom(Cell template)
		{
			this.value = template.value;
			this.ValidationError = template.ValidationError;
		}

		internal void OnValidationError(CellValidationErrorEventArgs e)
		{
			if (this.ValidationError != null)
				this.ValidationError(this, e);
		}
	}

	public class DataCell : Cell
	{
	}

	public class InsertionCell : Cell
	{
	}

	public class ColumnManagerCell : Cell
	{
	}

	public class CellCollection : IEnumerable
	{
		private readonly Row row;
		private readonly List<Cell> list = new List<Cell>();

		internal CellCollection(Row row)
		{
			this.row = row;
		}

		public Cell this[int index]
		{
			get { return this.list[index]; }
		}

		public Cell this[string fieldName]
		{
			get { return this.list.Find(c => c.FieldName == fieldName); }
		}

		public void Add(Cell cell)
		{
			cell.ParentRow = this.row;
			this.list.Add(cell);
		}

		public IEnumerator GetEnumerator()
		{
			return this.list.GetEnumerator();
		}
	}

	public delegate void AddingDataRowEventHandler(object sender, AddingDataRowEventArgs e);

	public class AddingDataRowEventArgs : EventArgs
	{
		public AddingDataRowEventArgs(DataRow dataRow)
		{
			this.DataRow = dataRow;
		}

		public DataRow DataRow { get; private set; }
	}

	public delegate void CellValidationErrorEventHandler(object sender, CellValidationErrorEventArgs e);

	// Value is what the editor gave. CancelEdit false keeps the editor open for a correction; true
	// puts the old value back and ends the edit.
	public class CellValidationErrorEventArgs : EventArgs
	{
		public CellValidationErrorEventArgs(object value)
		{
			this.Value = value;
		}

		public object Value { get; private set; }
		public bool CancelEdit { get; set; }
	}
}
