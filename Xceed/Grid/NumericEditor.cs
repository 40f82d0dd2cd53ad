/*
 * Edits a grid cell as a whole number within a fixed range, acting as its own in-place control for
 * the grid. Cell values are converted to int on the way in and read back as the control's decimal
 * Value. When EnableGM is set, as the constructor does by default, a right-click opens a
 * GmSelector dialog seeded with the current number and, on OK, stores the number picked there.
 */
using System;
using System.Windows.Forms;

namespace Xceed.Grid
{
	/// <summary>
	/// Numeric in-place cell editor.
	/// </summary>
	public class NumericEditor : NumericUpDown, ICellEditor
	{
        /// <summary>
        /// Turns the right-click picker in OnMouseDown on or off.
        /// </summary>
        public bool EnableGM
        {
            get
            {
                return this.enableGM;
            }

            set
            {
                this.enableGM = value;
            }
        }


        public NumericEditor(int minVal, int maxVal)
		{
			this.Minimum = minVal;
			this.Maximum = maxVal;
		    this.enableGM = true;
		}

		#region ICellEditor Members

		Control ICellEditor.Control
		{
			get
			{
                return this;
			}
		}

		bool ICellEditor.InPlace
		{
			get
			{
				return true;
			}
		}

		void ICellEditor.SetControlValue( object value, IFormatProvider customFormatProvider )
		{
            if( value == null || value is DBNull )
            {
                // An empty cell shows as 0, or as the minimum when the range starts above 0.
                this.Value = Math.Max( this.Minimum, 0 );
                return;
            }

			// A converted value outside Minimum..Maximum makes the Value setter throw; for
			// example, the string "7" becomes 7 and is accepted only if the range holds it.
			this.Value = (int) System.Convert.ChangeType( value, typeof( int ), customFormatProvider );
		}

		object ICellEditor.GetControlValue()
		{
			// Returns the control's decimal Value, not an int.
			return this.Value;
		}

		void ICellEditor.ActivateControl( Cell cell )
		{
			//Nothing to do here, since nothing there if inplace !
		}

		bool ICellEditor.IsInputKey( Keys keyData )
		{
			return this.IsInputKey( keyData );
		}

		bool ICellEditor.IsInputChar( char charCode )
		{
			return this.IsInputChar( charCode );
		}

		bool ICellEditor.IsActivationChar( char charCode )
		{
			return false;
		}

		bool ICellEditor.IsActivationKey( Keys keyData )
		{
			return false;
		}

		int ICellEditor.GetFittedHeight( AutoHeightMode mode )
		{
			//Not used when inplace editor.
			return -1;
		}

		int ICellEditor.GetFittedWidth()
		{
			//Not used when inplace editor.
			return -1;
		}

		bool ICellEditor.HandleActivationClick
		{
			get
			{
				return true;
			}
		}

		#endregion

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && this.enableGM)
            {
                ProgramChanges.GmSelector gmSel = new ProgramChanges.GmSelector();
                // The decimal Value is truncated to int before being handed to the dialog.
                gmSel.programNumber = (int)Value;
                if (CodeProject.Dialog.DlgBox.ShowDialog(gmSel) == DialogResult.OK)
                {
                    this.Value = gmSel.programNumber;
                }
            }
            // Runs after any dialog has closed, so normal mouse handling still happens for every
            // button.
            base.OnMouseDown(e);
        }
        private bool enableGM;
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
        }
	}
}
