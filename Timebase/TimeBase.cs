/*
 * A WinForms user control for picking a note value from half down to thirty-second. It does this
 * with five radio-style check boxes, each paired with an editable one-character trigger key. A
 * mouse click or a matching key sets currentNote and raises ValueChanged. SetTimeBase must run
 * before TillNext, because it fills the tick-boundary table that TillNext searches to find the
 * distance to the next step. Data saves and restores the keys and the selection through the
 * serializable TBData.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

// enums
public enum TimeValues {
	Half,
	Quarter,
	Eight,
	Sixteen,
	ThirtySecond
}

public enum DelayTimeValues {
	Whole,
	Half,
	Quarter,
	Eight,
	Sixteen
}

namespace Timebase {
	[Serializable]
	public class TBData {
		public string halfKey;
		public string quarterKey;
		public string eigthKey;
		public string sixteenthKey;
		public string thirtysecondKey;
		public int currentNote;
	}


	public class TimeBase : System.Windows.Forms.UserControl {
		#region Locals
		private const int numberOfNotes = 5;
		/// <summary>
		/// Number of steps that fit in one half note for each note value, and so the number of used
		/// columns in each noteValues row.
		/// </summary>
		private int[] numberOfIndexes = new int[numberOfNotes];
		/// <summary>
		/// Each row holds cumulative tick positions of step ends within one half note, ending at
		/// pphn; unused columns stay 0.
		/// </summary>
		private int[,] noteValues = new int[numberOfNotes,16];
		private TBSingleChar[] keyCodes = new TBSingleChar [numberOfNotes];
		/// <summary>
		/// Length of each note value in thirty-seconds; multiplied by numberOfIndexes, each entry
		/// gives 16.
		/// </summary>
		private int[] numberThirtySeconds = new int[numberOfNotes];
		private DevExpress.XtraEditors.CheckEdit[] checkBoxes = new DevExpress.XtraEditors.CheckEdit[numberOfNotes];
		private EventHandler onCheckChanged;
		private DevExpress.XtraEditors.CheckEdit quarterCheck;
		private DevExpress.XtraEditors.CheckEdit eigthCheck;
		private DevExpress.XtraEditors.CheckEdit sixtenthCheck;
		private DevExpress.XtraEditors.CheckEdit thirtysecondCheck;
		private DevExpress.XtraEditors.CheckEdit halfCheck;
		private TBSingleChar halfKey;
		private TBSingleChar quarterKey;
		private TBSingleChar eigthKey;
		private TBSingleChar sixteenthKey;
		private TBSingleChar thirtysecondKey;
		private int currentNote;
		/// <summary>
		/// Ticks per half note, set by SetTimeBase as twice the sequencer ppqn.
		/// </summary>
		private int pphn; 
		private System.Windows.Forms.ToolTip toolTip1;
		private System.ComponentModel.IContainer components;
		#endregion
		#region Events
		[Category("Action"), Description("Occurs when value changed")]
		public event EventHandler ValueChanged {
			add {
				onCheckChanged += value;
			}
			remove {
				onCheckChanged -= value;
			}
		}
		#endregion
		#region Properties
		public TBData Data {
			get {
				TBData d = new TBData();
				d.halfKey = halfKey.Text;
				d.quarterKey = quarterKey.Text;
				d.eigthKey = eigthKey.Text;
				d.sixteenthKey =sixteenthKey.Text;
				d.thirtysecondKey = thirtysecondKey.Text;
				d.currentNote = currentNote;
				return (d);
			}
			set {
				halfKey.Text = value.halfKey;
				quarterKey.Text = value.quarterKey;
				eigthKey.Text = value.eigthKey;
				sixteenthKey.Text = value.sixteenthKey;
				thirtysecondKey.Text = value.thirtysecondKey;
				currentNote = value.currentNote;
				// currentNote must be 0 to 4 or indexing checkBoxes fails; no ValueChanged is
				// raised here.
				checkBoxes[currentNote].Checked = true;
			}
		}
		public int CurrentNote {
			get {
				return currentNote;
			}
			set {
				// Only stores the index; the check boxes are not updated and no event fires.
				currentNote = value;
			}
		}
		#endregion

		#region Constructor
		public TimeBase() {
			// Required for Windows Form Designer support
			InitializeComponent();

			keyCodes[0] = halfKey;
			keyCodes[1] = quarterKey;
			keyCodes[2] = eigthKey;
			keyCodes[3] = sixteenthKey;
			keyCodes[4] = thirtysecondKey;

			checkBoxes[0] = halfCheck;
			checkBoxes[1] = quarterCheck;
			checkBoxes[2] = eigthCheck;
			checkBoxes[3] = sixtenthCheck;
			checkBoxes[4] = thirtysecondCheck;

			for (int i = 0; i < numberOfNotes; i++) {
				for (int j = 0; j < 16; j++) {
					noteValues[i,j] = 0;
				}
			}
			
			numberOfIndexes[0] = 1;
			numberOfIndexes[1] = 2;
			numberOfIndexes[2] = 4;
			numberOfIndexes[3] = 8;
			numberOfIndexes[4] = 16;

			numberThirtySeconds[0] = 16;
			numberThirtySeconds[1] = 8;
			numberThirtySeconds[2] = 4;
			numberThirtySeconds[3] = 2;
			numberThirtySeconds[4] = 1;
}
		#endregion
		#region Dispose
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) { 
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TimeBase));
			this.quarterCheck = new DevExpress.XtraEditors.CheckEdit();
			this.eigthCheck = new DevExpress.XtraEditors.CheckEdit();
			this.sixtenthCheck = new DevExpress.XtraEditors.CheckEdit();
			this.thirtysecondCheck = new DevExpress.XtraEditors.CheckEdit();
			this.halfCheck = new DevExpress.XtraEditors.CheckEdit();
			this.halfKey = new Timebase.TBSingleChar();
			this.quarterKey = new Timebase.TBSingleChar();
			this.eigthKey = new Timebase.TBSingleChar();
			this.sixteenthKey = new Timebase.TBSingleChar();
			this.thirtysecondKey = new Timebase.TBSingleChar();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.quarterCheck.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.eigthCheck.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sixtenthCheck.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.thirtysecondCheck.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.halfCheck.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// quarterCheck
			// 
			this.quarterCheck.Location = new System.Drawing.Point(23, 4);
			this.quarterCheck.Name = "quarterCheck";
			this.quarterCheck.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.quarterCheck.Properties.Caption = "";
			this.quarterCheck.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
			this.quarterCheck.Properties.PictureChecked = ((System.Drawing.Image)(resources.GetObject("quarterCheck.Properties.PictureChecked")));
			this.quarterCheck.Properties.PictureUnchecked = ((System.Drawing.Image)(resources.GetObject("quarterCheck.Properties.PictureUnchecked")));
			this.quarterCheck.Properties.RadioGroupIndex = 1;
			this.quarterCheck.Size = new System.Drawing.Size(21, 44);
			this.quarterCheck.TabIndex = 0;
			this.quarterCheck.MouseUp += new System.Windows.Forms.MouseEventHandler(this.quarterCheck_MouseUp);
			// 
			// eigthCheck
			// 
			this.eigthCheck.Location = new System.Drawing.Point(44, 4);
			this.eigthCheck.Name = "eigthCheck";
			this.eigthCheck.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.eigthCheck.Properties.Caption = "";
			this.eigthCheck.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
			this.eigthCheck.Properties.PictureChecked = ((System.Drawing.Image)(resources.GetObject("eigthCheck.Properties.PictureChecked")));
			this.eigthCheck.Properties.PictureUnchecked = ((System.Drawing.Image)(resources.GetObject("eigthCheck.Properties.PictureUnchecked")));
			this.eigthCheck.Properties.RadioGroupIndex = 1;
			this.eigthCheck.Size = new System.Drawing.Size(22, 44);
			this.eigthCheck.TabIndex = 1;
			this.eigthCheck.MouseUp += new System.Windows.Forms.MouseEventHandler(this.eigthCheck_MouseUp);
			// 
			// sixtenthCheck
			// 
			this.sixtenthCheck.Location = new System.Drawing.Point(66, 4);
			this.sixtenthCheck.Name = "sixtenthCheck";
			this.sixtenthCheck.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.sixtenthCheck.Properties.Caption = "";
			this.sixtenthCheck.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
			this.sixtenthCheck.Properties.PictureChecked = ((System.Drawing.Image)(resources.GetObject("sixtenthCheck.Properties.PictureChecked")));
			this.sixtenthCheck.Properties.PictureUnchecked = ((System.Drawing.Image)(resources.GetObject("sixtenthCheck.Properties.PictureUnchecked")));
			this.sixtenthCheck.Properties.RadioGroupIndex = 1;
			this.sixtenthCheck.Size = new System.Drawing.Size(22, 44);
			this.sixtenthCheck.TabIndex = 2;
			this.sixtenthCheck.MouseUp += new System.Windows.Forms.MouseEventHandler(this.sixtenthCheck_MouseUp);
			// 
			// thirtysecondCheck
			// 
			this.thirtysecondCheck.Location = new System.Drawing.Point(88, 4);
			this.thirtysecondCheck.Name = "thirtysecondCheck";
			this.thirtysecondCheck.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.thirtysecondCheck.Properties.Caption = "";
			this.thirtysecondCheck.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
			this.thirtysecondCheck.Properties.PictureChecked = ((System.Drawing.Image)(resources.GetObject("thirtysecondCheck.Properties.PictureChecked")));
			this.thirtysecondCheck.Properties.PictureUnchecked = ((System.Drawing.Image)(resources.GetObject("thirtysecondCheck.Properties.PictureUnchecked")));
			this.thirtysecondCheck.Properties.RadioGroupIndex = 1;
			this.thirtysecondCheck.Size = new System.Drawing.Size(22, 44);
			this.thirtysecondCheck.TabIndex = 3;
			this.thirtysecondCheck.MouseUp += new System.Windows.Forms.MouseEventHandler(this.thirtysecondCheck_MouseUp);
			// 
			// halfCheck
			// 
			this.halfCheck.EditValue = true;
			this.halfCheck.Location = new System.Drawing.Point(2, 4);
			this.halfCheck.Name = "halfCheck";
			this.halfCheck.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.halfCheck.Properties.Caption = "";
			this.halfCheck.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
			this.halfCheck.Properties.PictureChecked = ((System.Drawing.Image)(resources.GetObject("halfCheck.Properties.PictureChecked")));
			this.halfCheck.Properties.PictureUnchecked = ((System.Drawing.Image)(resources.GetObject("halfCheck.Properties.PictureUnchecked")));
			this.halfCheck.Properties.RadioGroupIndex = 1;
			this.halfCheck.Size = new System.Drawing.Size(21, 44);
			this.halfCheck.TabIndex = 5;
			this.halfCheck.MouseUp += new System.Windows.Forms.MouseEventHandler(this.halfCheck_MouseUp);
			// 
			// halfKey
			// 
			this.halfKey.BackColor = System.Drawing.Color.WhiteSmoke;
			this.halfKey.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.halfKey.ForeColor = System.Drawing.Color.Black;
			this.halfKey.Location = new System.Drawing.Point(8, 50);
			this.halfKey.Name = "halfKey";
			this.halfKey.Size = new System.Drawing.Size(15, 13);
			this.halfKey.TabIndex = 6;
			this.halfKey.Text = "z";
			this.toolTip1.SetToolTip(this.halfKey, "Trigger key - click to edit");
			// 
			// quarterKey
			// 
			this.quarterKey.BackColor = System.Drawing.Color.WhiteSmoke;
			this.quarterKey.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.quarterKey.ForeColor = System.Drawing.Color.Black;
			this.quarterKey.Location = new System.Drawing.Point(31, 50);
			this.quarterKey.Name = "quarterKey";
			this.quarterKey.Size = new System.Drawing.Size(15, 13);
			this.quarterKey.TabIndex = 7;
			this.quarterKey.Text = "x";
			this.toolTip1.SetToolTip(this.quarterKey, "Trigger key - click to edit");
			// 
			// eigthKey
			// 
			this.eigthKey.BackColor = System.Drawing.Color.WhiteSmoke;
			this.eigthKey.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.eigthKey.ForeColor = System.Drawing.Color.Black;
			this.eigthKey.Location = new System.Drawing.Point(51, 50);
			this.eigthKey.Name = "eigthKey";
			this.eigthKey.Size = new System.Drawing.Size(15, 13);
			this.eigthKey.TabIndex = 8;
			this.eigthKey.Text = "c";
			this.toolTip1.SetToolTip(this.eigthKey, "Trigger key - click to edit");
			// 
			// sixteenthKey
			// 
			this.sixteenthKey.BackColor = System.Drawing.Color.WhiteSmoke;
			this.sixteenthKey.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.sixteenthKey.ForeColor = System.Drawing.Color.Black;
			this.sixteenthKey.Location = new System.Drawing.Point(74, 50);
			this.sixteenthKey.Name = "sixteenthKey";
			this.sixteenthKey.Size = new System.Drawing.Size(15, 13);
			this.sixteenthKey.TabIndex = 9;
			this.sixteenthKey.Text = "v";
			this.toolTip1.SetToolTip(this.sixteenthKey, "Trigger key - click to edit");
			// 
			// thirtysecondKey
			// 
			this.thirtysecondKey.BackColor = System.Drawing.Color.WhiteSmoke;
			this.thirtysecondKey.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.thirtysecondKey.ForeColor = System.Drawing.Color.Black;
			this.thirtysecondKey.Location = new System.Drawing.Point(96, 50);
			this.thirtysecondKey.Name = "thirtysecondKey";
			this.thirtysecondKey.Size = new System.Drawing.Size(15, 13);
			this.thirtysecondKey.TabIndex = 10;
			this.thirtysecondKey.Text = "b";
			this.toolTip1.SetToolTip(this.thirtysecondKey, "Trigger key - click to edit");
			// 
			// TimeBase
			// 
			this.BackColor = System.Drawing.Color.WhiteSmoke;
			this.Controls.Add(this.thirtysecondKey);
			this.Controls.Add(this.sixteenthKey);
			this.Controls.Add(this.eigthKey);
			this.Controls.Add(this.quarterKey);
			this.Controls.Add(this.halfKey);
			this.Controls.Add(this.halfCheck);
			this.Controls.Add(this.thirtysecondCheck);
			this.Controls.Add(this.sixtenthCheck);
			this.Controls.Add(this.eigthCheck);
			this.Controls.Add(this.quarterCheck);
			this.Name = "TimeBase";
			this.Size = new System.Drawing.Size(112, 78);
			((System.ComponentModel.ISupportInitialize)(this.quarterCheck.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.eigthCheck.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sixtenthCheck.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.thirtysecondCheck.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.halfCheck.Properties)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#region Methods
		#region Public Methods
		public void SetKeyCode(int keyName, char keyCode) {
			keyCodes[keyName].Text = keyCode.ToString();
		}
	
		public void ProcessKey(char keyCode) {
			int n = 0;
			// The first key whose text equals the character wins; with no match, nothing changes.
			foreach (TBSingleChar k in keyCodes) {
				if (k.Text == keyCode.ToString()) {
					checkBoxes[n].Checked = true;
					currentNote = n;
					DoCheckChangedEvent();
					break;
				}
				n++;
			}
		}
	
		/// <summary>
		/// For example, a quarter note (index 1) gives 8 thirty-seconds.
		/// </summary>
		public int Duration() {
			return(numberThirtySeconds[currentNote]);
		}

		public int SetTimeBase(int seqPpqn) {
			// Example: ppqn 96 gives pphn 192, so the eighth row is 48, 96, 144, 192 and the
			// thirty-second row is 12 up to 192.
			pphn = seqPpqn * 2;
			int stepEnd;
			// half
			noteValues[0,0] = pphn;
			// quarter
			noteValues[1,0] = pphn/2;
			noteValues[1,1] = pphn;
			// eights
			stepEnd = pphn/numberOfIndexes[2];
			int delta = stepEnd;
			for (int i = 0; i < numberOfIndexes[2]; i++) {
				noteValues[2,i] = stepEnd;
				stepEnd = stepEnd + delta;
			}
			// sixteens
			stepEnd = pphn/numberOfIndexes[3];
			delta = stepEnd;
			for (int i = 0; i < numberOfIndexes[3]; i++) {
				noteValues[3,i] = stepEnd;
				stepEnd = stepEnd + delta;
			}
			stepEnd = pphn/numberOfIndexes[4];
			delta = stepEnd;
			for (int i = 0; i < numberOfIndexes[4]; i++) {
				noteValues[4,i] = stepEnd;
				stepEnd = stepEnd + delta;
			}
			// Ticks per thirty-second, 12 for ppqn 96.
			return(pphn/16);
		}
		public void SelectValue(int timebaseValue) {
			// Unlike ProcessKey, this does not raise ValueChanged.
			checkBoxes[timebaseValue].Checked = true;
			currentNote = timebaseValue;
		}
		public void ToolTip(bool tv) {
			toolTip1.Active = tv;
		}
		#endregion

		#region Private Methods
		#region CalcInterval
		/// <summary>
		/// Walks down from the last boundary until one lies below currentTick, then steps back up
		/// to the smallest boundary at or above it. Example for eighths at pphn 192 with tick 100:
		/// 192 and 144 pass, 96 stops it, and the result is 144 - 100 = 44.
		/// </summary>
		public int TillNext(int currentTick) {
			int retVal;
			int idx = numberOfIndexes[currentNote]-1;
			while (currentTick <= noteValues[currentNote,idx]) {
				idx--;
				if (idx < 0) {
					break;
				}
			}
			// At tick 0 the loop exits at -1, so this lands on the first boundary.
			idx++;
			retVal = noteValues[currentNote,idx] - currentTick;
			// A tick exactly on a boundary returns a full step, for example 48 for eighths at tick
			// 96.
			if (retVal == 0) {
				retVal = noteValues[currentNote,0];
			}
			return (retVal);
		}
		#endregion

		#region MouseEvents
		private void halfCheck_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
			// The enum value serves as the index into checkBoxes and noteValues.
			currentNote = (int)TimeValues.Half;
			DoCheckChangedEvent();
		}

		private void quarterCheck_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
			currentNote = (int)TimeValues.Quarter;
			DoCheckChangedEvent();
		}

		private void eigthCheck_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
			currentNote = (int)TimeValues.Eight;
			DoCheckChangedEvent();
		}

		private void sixtenthCheck_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
			currentNote = (int)TimeValues.Sixteen;
			DoCheckChangedEvent();
		}

		private void thirtysecondCheck_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
			currentNote = (int)TimeValues.ThirtySecond;
			DoCheckChangedEvent();
		}
		#endregion

		void DoCheckChangedEvent() {
			if (onCheckChanged != null) {
				// The event is raised only when the selected box is actually checked.
				if (checkBoxes[currentNote].Checked) {
					onCheckChanged(this, new EventArgs());
				}
			}
		}
		#endregion
		#endregion
	}
}
