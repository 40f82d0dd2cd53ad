// Stand-in for the outside grid library's editor contract, licence holder and style names:
// ICellEditor is what a column's in-place editor implements (the grid shows its Control over the
// cell and reads it back with GetControlValue); GridMaskedTextBox is a MaskedTextBox that is such
// an editor; Licenser only keeps the key it is given and checks nothing.
using System;
using System.Windows.Forms;

namespace Xceed.Grid
{
	public interface ICellEditor
	{
		Control Control { get; }
		bool InPlace { get; }
		void SetControlValue(object value, IFormatProvider customFormatProvider);
		object GetControlValue();
		void ActivateControl(Cell cell);
		bool IsInputKey(Keys keyData);
		bool IsInputChar(char charCode);
		bool IsActivationChar(char charCode);
		bool IsActivationKey(Keys keyData);
		int GetFittedHeight(AutoHeightMode mode);
		int GetFittedWidth();
		bool HandleActivationClick { get; }
	}

	public enum AutoHeightMode
	{
		None,
		AllContent
	}

	public static class Licenser
	{
		public static string LicenseKey { get; set; }
	}
}

namespace Xceed.Grid.Editors
{
	public class GridMaskedTextBox : MaskedTextBox, ICellEditor
	{
		Control ICellEditor.Control
		{
			get { return this; }
		}

		bool ICellEditor.InPlace
		{
			get { return true; }
		}

		void ICellEditor.SetControlValue(object value, IFormatProvider customFormatProvider)
		{
			this.Text = Convert.ToString(value, customFormatProvider);
		}

		object ICellEditor.GetControlValue()
		{
			return this.Text;
		}

		void ICellEditor.ActivateControl(Cell cell)
		{
			this.SelectAll();
		}

		bool ICellEditor.IsInputKey(Keys keyData)
		{
			return this.IsInputKey(keyData);
		}

		bool ICellEditor.IsInputChar(char charCode)
		{
			return this.IsInputChar(charCode);
		}

		bool ICellEditor.IsActivationChar(char charCode)
		{
			return !char.IsControl(charCode);
		}

		bool ICellEditor.IsActivationKey(Keys keyData)
		{
			return false;
		}

		int ICellEditor.GetFittedHeight(AutoHeightMode mode)
		{
			return this.PreferredHeight;
		}

		int ICellEditor.GetFittedWidth()
		{
			return this.PreferredSize.Width;
		}

		bool ICellEditor.HandleActivationClick
		{
			get { return true; }
		}
	}
}

namespace Xceed.UI
{
	// Office2003 paints the column headers with a light blue gradient; System paints them flat.
	public enum UIStyle
	{
		System,
		Office2003
	}
}
