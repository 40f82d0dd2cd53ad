/*
 * Implements an echo control: the user picks one of five delay lengths, from a whole note (32
 * thirty-second ticks) down to a sixteenth (2 ticks), by clicking an image check box or pressing
 * its trigger key, and sets a repeat count. QueueNote stores an incoming grid note with its delay,
 * original length and velocity step. The host must call ThirtySecondTick on every thirty-second
 * tick so that each queued note counts down and is re-sent through SendMidiNote with a lower
 * velocity. The index currentNote is shared by the selection handlers, Duration and the saved
 * DelayData, and ClearDelay drops every queued echo.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using GridDefinitions;

namespace Timebase
{
	public class MidiDelay : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Holds DelayNote entries in the order they were queued; ThirtySecondTick walks this list
		/// and removes an entry only when firing it throws.
		/// </summary>
		private ArrayList queuedNotes = new ArrayList();
		private const int numberOfNotes = 5;
		private TBSingleChar[] keyCodes = new TBSingleChar[numberOfNotes];
		private int[,] noteValues = new int[numberOfNotes, 16];
		/// <summary>
		/// Delay length in thirty-second ticks for each index, filled in the constructor: 0 is 32,
		/// 1 is 16, 2 is 8, 3 is 4 and 4 is 2.
		/// </summary>
		private int[] numberThirtySeconds = new int[numberOfNotes];
		private DevExpress.XtraEditors.CheckEdit[] checkBoxes = new DevExpress.XtraEditors.CheckEdit[numberOfNotes];
		private MidiDelayEventHandler queuedNoteEvent; //The event that is raised when we are ready to play a queued note
		private System.EventHandler onCheckChanged;
		private TBSingleChar wholeKey;
		private TBSingleChar halfKey;
		private TBSingleChar quarterKey;
		private TBSingleChar eigthKey;
		private TBSingleChar sixteenthKey;
		private int currentNote;
		private DevExpress.XtraEditors.CheckEdit halfCheck;
		private DevExpress.XtraEditors.CheckEdit sixtenthCheck;
		private DevExpress.XtraEditors.CheckEdit eigthCheck;
		private DevExpress.XtraEditors.CheckEdit quarterCheck;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown repeats;
		private DevExpress.XtraEditors.CheckEdit wholeCheck;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.ComponentModel.IContainer components;

		public event MidiDelayEventHandler SendMidiNote
		{
			add {queuedNoteEvent += value;}
			remove {queuedNoteEvent -= value;}
		}
		
		[Category("Action"),
		Description("Occurs when value changed")]
		public event System.EventHandler ValueChanged
		{
			add {onCheckChanged += value;}
			remove {onCheckChanged -= value;}
		}
		
		#region Properties accesser methods
		public DelayData Data
		{
			get
			{
				DelayData dd = new DelayData();
				dd.halfKey = halfKey.Text;
				dd.quarterKey = quarterKey.Text;
				dd.eigthKey = eigthKey.Text;
				dd.sixteenthKey = sixteenthKey.Text;
				dd.wholeKey = wholeKey.Text;
				dd.currentNote = currentNote;
				dd.repeats = (int)repeats.Value;
				return dd;
			}
			set
			{
				wholeKey.Text = value.wholeKey;
				halfKey.Text = value.halfKey;
				quarterKey.Text = value.quarterKey;
				eigthKey.Text = value.eigthKey;
				sixteenthKey.Text = value.sixteenthKey;
				currentNote = value.currentNote;
				// currentNote must be 0 to 4 here, or the array index throws.
				checkBoxes[currentNote].Checked = true;
				repeats.Value = value.repeats;
			}
		}
		public int CurrentNote
		{
			set
			{
				currentNote = value;
			}
			get
			{
				return currentNote;
			}
		}
		#endregion

		public MidiDelay()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// These arrays are filled only after InitializeComponent because the controls are
			// created there; their index order matches numberThirtySeconds.
			keyCodes[0] = wholeKey;
			keyCodes[1] = halfKey;
			keyCodes[2] = quarterKey;
			keyCodes[3] = eigthKey;
			keyCodes[4] = sixteenthKey;

			checkBoxes[0] = wholeCheck;
			checkBoxes[1] = halfCheck;
			checkBoxes[2] = quarterCheck;
			checkBoxes[3] = eigthCheck;
			checkBoxes[4] = sixtenthCheck;

			for (int i=0;i<numberOfNotes;i++)
			{
				for (int j=0;j<16;j++)
				{
					noteValues[i,j] = 0;
				}
			}

			numberThirtySeconds[0] = 32;
			numberThirtySeconds[1] = 16;
			numberThirtySeconds[2] = 8; 
			numberThirtySeconds[3] = 4;
			numberThirtySeconds[4] = 2;
		}
		#region Component Designer generated code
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

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MidiDelay));
			this.halfKey = new TBSingleChar();
			this.quarterKey = new TBSingleChar();
			this.eigthKey = new TBSingleChar();
			this.sixteenthKey = new TBSingleChar();
			this.wholeKey = new TBSingleChar();
			this.halfCheck = new DevExpress.XtraEditors.CheckEdit();
			this.sixtenthCheck = new DevExpress.XtraEditors.CheckEdit();
			this.eigthCheck = new DevExpress.XtraEditors.CheckEdit();
			this.quarterCheck = new DevExpress.XtraEditors.CheckEdit();
			this.label1 = new System.Windows.Forms.Label();
			this.repeats = new System.Windows.Forms.NumericUpDown();
			this.wholeCheck = new DevExpress.XtraEditors.CheckEdit();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.halfCheck.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sixtenthCheck.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.eigthCheck.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.quarterCheck.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repeats)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.wholeCheck.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// halfKey
			// 
			this.halfKey.BackColor = System.Drawing.Color.WhiteSmoke;
			this.halfKey.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.halfKey.ForeColor = System.Drawing.Color.Black;
			this.halfKey.Location = new System.Drawing.Point(30, 50);
			this.halfKey.Name = "halfKey";
			this.halfKey.Size = new System.Drawing.Size(15, 13);
			this.halfKey.TabIndex = 6;
			this.halfKey.Text = "x";
			this.toolTip1.SetToolTip(this.halfKey, "Trigger key - click to edit");
			// 
			// quarterKey
			// 
			this.quarterKey.BackColor = System.Drawing.Color.WhiteSmoke;
			this.quarterKey.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.quarterKey.ForeColor = System.Drawing.Color.Black;
			this.quarterKey.Location = new System.Drawing.Point(50, 50);
			this.quarterKey.Name = "quarterKey";
			this.quarterKey.Size = new System.Drawing.Size(15, 13);
			this.quarterKey.TabIndex = 7;
			this.quarterKey.Text = "c";
			this.toolTip1.SetToolTip(this.quarterKey, "Trigger key - click to edit");
			// 
			// eigthKey
			// 
			this.eigthKey.BackColor = System.Drawing.Color.WhiteSmoke;
			this.eigthKey.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.eigthKey.ForeColor = System.Drawing.Color.Black;
			this.eigthKey.Location = new System.Drawing.Point(70, 50);
			this.eigthKey.Name = "eigthKey";
			this.eigthKey.Size = new System.Drawing.Size(15, 13);
			this.eigthKey.TabIndex = 8;
			this.eigthKey.Text = "v";
			this.toolTip1.SetToolTip(this.eigthKey, "Trigger key - click to edit");
			// 
			// sixteenthKey
			// 
			this.sixteenthKey.BackColor = System.Drawing.Color.WhiteSmoke;
			this.sixteenthKey.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.sixteenthKey.ForeColor = System.Drawing.Color.Black;
			this.sixteenthKey.Location = new System.Drawing.Point(94, 50);
			this.sixteenthKey.Name = "sixteenthKey";
			this.sixteenthKey.Size = new System.Drawing.Size(15, 13);
			this.sixteenthKey.TabIndex = 9;
			this.sixteenthKey.Text = "b";
			this.toolTip1.SetToolTip(this.sixteenthKey, "Trigger key - click to edit");
			// 
			// wholeKey
			// 
			this.wholeKey.BackColor = System.Drawing.Color.WhiteSmoke;
			this.wholeKey.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.wholeKey.ForeColor = System.Drawing.Color.Black;
			this.wholeKey.Location = new System.Drawing.Point(6, 50);
			this.wholeKey.Name = "wholeKey";
			this.wholeKey.Size = new System.Drawing.Size(15, 13);
			this.wholeKey.TabIndex = 10;
			this.wholeKey.Text = "z";
			this.toolTip1.SetToolTip(this.wholeKey, "Trigger key - click to edit");
			// 
			// halfCheck
			// 
			this.halfCheck.EditValue = true;
			this.halfCheck.Location = new System.Drawing.Point(21, 4);
			this.halfCheck.Name = "halfCheck";
			this.halfCheck.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.halfCheck.Properties.Caption = "";
			this.halfCheck.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Style5;
			this.halfCheck.Properties.PictureChecked = ((System.Drawing.Image)(resources.GetObject("halfCheck.Properties.PictureChecked")));
			this.halfCheck.Properties.PictureUnchecked = ((System.Drawing.Image)(resources.GetObject("halfCheck.Properties.PictureUnchecked")));
			this.halfCheck.Properties.RadioGroupIndex = 1;
			this.halfCheck.Size = new System.Drawing.Size(21, 44);
			this.halfCheck.TabIndex = 15;
			this.halfCheck.MouseUp += new System.Windows.Forms.MouseEventHandler(this.halfCheck_MouseUp);
			// 
			// sixtenthCheck
			// 
			this.sixtenthCheck.Location = new System.Drawing.Point(85, 4);
			this.sixtenthCheck.Name = "sixtenthCheck";
			this.sixtenthCheck.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.sixtenthCheck.Properties.Caption = "";
			this.sixtenthCheck.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Style5;
			this.sixtenthCheck.Properties.PictureChecked = ((System.Drawing.Image)(resources.GetObject("sixtenthCheck.Properties.PictureChecked")));
			this.sixtenthCheck.Properties.PictureUnchecked = ((System.Drawing.Image)(resources.GetObject("sixtenthCheck.Properties.PictureUnchecked")));
			this.sixtenthCheck.Properties.RadioGroupIndex = 1;
			this.sixtenthCheck.Size = new System.Drawing.Size(22, 44);
			this.sixtenthCheck.TabIndex = 13;
			this.sixtenthCheck.MouseUp += new System.Windows.Forms.MouseEventHandler(this.sixtenthCheck_MouseUp);
			// 
			// eigthCheck
			// 
			this.eigthCheck.Location = new System.Drawing.Point(63, 4);
			this.eigthCheck.Name = "eigthCheck";
			this.eigthCheck.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.eigthCheck.Properties.Caption = "";
			this.eigthCheck.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Style5;
			this.eigthCheck.Properties.PictureChecked = ((System.Drawing.Image)(resources.GetObject("eigthCheck.Properties.PictureChecked")));
			this.eigthCheck.Properties.PictureUnchecked = ((System.Drawing.Image)(resources.GetObject("eigthCheck.Properties.PictureUnchecked")));
			this.eigthCheck.Properties.RadioGroupIndex = 1;
			this.eigthCheck.Size = new System.Drawing.Size(22, 44);
			this.eigthCheck.TabIndex = 12;
			this.eigthCheck.MouseUp += new System.Windows.Forms.MouseEventHandler(this.eigthCheck_MouseUp);
			// 
			// quarterCheck
			// 
			this.quarterCheck.Location = new System.Drawing.Point(42, 4);
			this.quarterCheck.Name = "quarterCheck";
			this.quarterCheck.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.quarterCheck.Properties.Caption = "";
			this.quarterCheck.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Style5;
			this.quarterCheck.Properties.PictureChecked = ((System.Drawing.Image)(resources.GetObject("quarterCheck.Properties.PictureChecked")));
			this.quarterCheck.Properties.PictureUnchecked = ((System.Drawing.Image)(resources.GetObject("quarterCheck.Properties.PictureUnchecked")));
			this.quarterCheck.Properties.RadioGroupIndex = 1;
			this.quarterCheck.Size = new System.Drawing.Size(21, 44);
			this.quarterCheck.TabIndex = 16;
			this.quarterCheck.MouseUp += new System.Windows.Forms.MouseEventHandler(this.quarterCheck_MouseUp);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(0, 72);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(48, 16);
			this.label1.TabIndex = 17;
			this.label1.Text = "Repeats";
			// 
			// repeats
			// 
			this.repeats.BackColor = System.Drawing.Color.White;
			this.repeats.Location = new System.Drawing.Point(48, 72);
			this.repeats.Maximum = new decimal(new int[] {
															 80,
															 0,
															 0,
															 0});
			this.repeats.Minimum = new decimal(new int[] {
															 1,
															 0,
															 0,
															 0});
			this.repeats.Name = "repeats";
			this.repeats.Size = new System.Drawing.Size(40, 20);
			this.repeats.TabIndex = 18;
			this.repeats.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.repeats.Value = new decimal(new int[] {
														   1,
														   0,
														   0,
														   0});
			// 
			// wholeCheck
			// 
			this.wholeCheck.Location = new System.Drawing.Point(0, 4);
			this.wholeCheck.Name = "wholeCheck";
			this.wholeCheck.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.wholeCheck.Properties.Caption = "";
			this.wholeCheck.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Style5;
			this.wholeCheck.Properties.PictureChecked = ((System.Drawing.Image)(resources.GetObject("wholeCheck.Properties.PictureChecked")));
			this.wholeCheck.Properties.PictureUnchecked = ((System.Drawing.Image)(resources.GetObject("wholeCheck.Properties.PictureUnchecked")));
			this.wholeCheck.Properties.RadioGroupIndex = 1;
			this.wholeCheck.Size = new System.Drawing.Size(21, 44);
			this.wholeCheck.TabIndex = 19;
			this.wholeCheck.MouseUp += new System.Windows.Forms.MouseEventHandler(this.wholeCheck_MouseUp);
			// 
			// MidiDelay
			// 
			this.BackColor = System.Drawing.Color.WhiteSmoke;
			this.Controls.Add(this.wholeCheck);
			this.Controls.Add(this.repeats);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.quarterCheck);
			this.Controls.Add(this.halfCheck);
			this.Controls.Add(this.sixtenthCheck);
			this.Controls.Add(this.eigthCheck);
			this.Controls.Add(this.wholeKey);
			this.Controls.Add(this.sixteenthKey);
			this.Controls.Add(this.eigthKey);
			this.Controls.Add(this.quarterKey);
			this.Controls.Add(this.halfKey);
			this.Name = "MidiDelay";
			this.Size = new System.Drawing.Size(112, 96);
			((System.ComponentModel.ISupportInitialize)(this.halfCheck.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sixtenthCheck.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.eigthCheck.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.quarterCheck.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repeats)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.wholeCheck.Properties)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		public void QueueNote(GridNote theNote)
		{
			DelayNote dn = new DelayNote(theNote);
			dn.numberOfThirtyseconds = Duration();
			dn.duration = theNote.counter;
			dn.velocityAdjust = theNote.theMidiMsg.Data2/(int)repeats.Value + 2;  //Add 2 to make sure we dont get to zero!
			dn.gn.counter = Duration();			//Start the note countdown
			queuedNotes.Add(dn);
		}
		public void ThirtySecondTick()
		{
			if (queuedNotes.Count != 0)
			{
				// Walks backwards so that RemoveAt(i) does not shift entries that are still to be
				// visited.
				for (int i=queuedNotes.Count-1 ; i>=0; i--)
				{
					DelayNote dn = (DelayNote) queuedNotes[i];
					if (--dn.gn.counter == 0)
					{
						// Reloads the countdown so the echo recurs every delay interval; with an
						// 8-tick selection it fires on ticks 8, 16, 24 and so on.
						dn.gn.counter = dn.numberOfThirtyseconds;
						try
						{
							if (queuedNoteEvent != null)
							{
								// Listeners get a clone whose counter is the original note length,
								// so dn.gn keeps serving as the countdown.
								GridNote clonedNote = (GridNote) dn.gn.Clone();
								clonedNote.counter = dn.duration;
								MidiDelayEventArgs d = new MidiDelayEventArgs(clonedNote);
								this.queuedNoteEvent(this, d); //This causes the grid to send a midi note
							}
							dn.gn.theMidiMsg.Data2-=dn.velocityAdjust;              //Adjust velocity
						}
						catch
						{
							// Any exception from a listener or from the velocity step drops this
							// note from the queue.
							queuedNotes.RemoveAt(i);
						}
					}
					else
					{
						queuedNotes[i] = dn;
					}
				}
			}
		}
		public void SetKeyCode(int keyName, char keyCode)
		{
			keyCodes[keyName].Text = "" + keyCode;
		}
		public void ToolTip(bool tv)
		{
			toolTip1.Active = tv;
		}
		public void ClearDelay() // called when clock off
		{
			queuedNotes.Clear();
		}
		public void ProcessKey(char keyCode) // called by timebase form
		{
			int i = 0;
			// Checks the five key boxes in order from whole to sixteenth. The first box whose text
			// equals the key selects that length and raises ValueChanged; an unmatched key changes
			// nothing.
			foreach (TBSingleChar keyCodeText in keyCodes)
			{
				if (keyCodeText.Text == "" + keyCode)
				{
					checkBoxes[i].Checked = true;
					currentNote = i;
					DoCheckChangedEvent();
					return;
				}
				i++;
			}
		}
		public int Duration()
		{
			return numberThirtySeconds[currentNote];
		}

		public void SelectValue(int timebaseValue)
		{
			// timebaseValue must be 0 to 4; unlike ProcessKey, this raises no ValueChanged.
			checkBoxes[timebaseValue].Checked = true;
			currentNote = timebaseValue;
		}

		private void DoCheckChangedEvent() 
		{
			// Raises ValueChanged only while the box for the selected index is checked.
			if (onCheckChanged != null && checkBoxes[currentNote].Checked)
			{
				this.onCheckChanged( this, new EventArgs() );
			}
		}
		private void halfCheck_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			currentNote = (int)DelayTimeValues.Half;
			DoCheckChangedEvent();
		}

		private void quarterCheck_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			currentNote = (int)DelayTimeValues.Quarter;
			DoCheckChangedEvent();
		}

		private void eigthCheck_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			currentNote = (int)DelayTimeValues.Eight;
			DoCheckChangedEvent();
		}

		private void sixtenthCheck_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			currentNote = (int)DelayTimeValues.Sixteen;
			DoCheckChangedEvent();
		}

		private void wholeCheck_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			currentNote = (int)DelayTimeValues.Whole;
			DoCheckChangedEvent();
		}
	}

	public class DelayNote
	{
		public GridNote gn;
		public int velocityAdjust;
		public int numberOfThirtyseconds;
		public int duration;
		public DelayNote(GridNote theNote)
		{
			gn = theNote;
		}
	}
}
