// Stand-in for the outside grid library's columns: a column names the cell field it shows, its
// data type (edited values are converted to it), header title, width and display position
// (VisibleIndex; setting it moves the column there and renumbers the others). Sorting and
// grouping are not offered: CanBeSorted, CanBeGrouped and SortDirection only hold their values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Xceed.Grid
{
	public enum HorizontalAlignment
	{
		Left,
		Center
	}

	public enum SortDirection
	{
		None
	}

	public class Column
	{
		internal GridControl grid;
		internal int visibleIndex;
		private int width = 60;

		public string FieldName { get; private set; }
		public Type DataType { get; private set; }
		public string Title { get; set; }
		public int MaxWidth { get; set; }
		public Color BackColor { get; set; }
		public Color ForeColor { get; set; }
		public HorizontalAlignment HorizontalAlignment { get; set; }
		public bool CanBeSorted { get; set; } = true;
		public bool CanBeGrouped { get; set; } = true;
		public SortDirection SortDirection { get; set; }
		public ICellEditor CellEditor { get; set; }

		public int Width
		{
			get { return this.MaxWidth > 0 ? Math.Min(this.width, this.MaxWidth) : this.width; }
			set
			{
				this.width = value;
				if (this.grid != null)
					this.grid.Invalidate();
			}
		}

		public int VisibleIndex
		{
			get { return this.visibleIndex; }
			set
			{
				this.visibleIndex = value;
				if (this.grid != null)
					this.grid.MoveColumn(this, value);
			}
		}

		public void Initialize(string fieldName, Type dataType)
		{
			this.FieldName = fieldName;
			this.DataType = dataType;
			if (this.Title == null)
				this.Title = fieldName;
		}
	}

	// Indexed in the order the columns were added; the display order is VisibleIndex.
	public class ColumnCollection : IEnumerable
	{
		private readonly GridControl grid;
		private readonly List<Column> list = new List<Column>();

		internal ColumnCollection(GridControl grid)
		{
			this.grid = grid;
		}

		public int Count
		{
			get { return this.list.Count; }
		}

		public Column this[int index]
		{
			get { return this.list[index]; }
		}

		public Column this[string fieldName]
		{
			get { return this.list.Find(c => c.FieldName == fieldName); }
		}

		public void Add(Column column)
		{
			column.grid = this.grid;
			this.list.Add(column);
			this.grid.MoveColumn(column, this.list.Count - 1);
		}

		public IEnumerator GetEnumerator()
		{
			return this.list.GetEnumerator();
		}
	}
}
