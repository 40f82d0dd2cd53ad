/*
 * Main window of a MIDI grid performance tool. It loads a MIDI file into a Sequencer for playback
 * and lets the user trigger notes from an XY grid; those notes are quantized to the song's clock
 * and sent out through a MIDI handler. The sequencer's tick generator drives TickHandler, which
 * counts ticks into thirty-second and half notes, advances the handler, the delay and the beat
 * LED, and counts down queued grid notes until each is sent. Device choices and the thru state are
 * kept in the current user's registry. A whole setup can be loaded from a binary .tgd file through
 * ReadSetup. Choosing an output device runs InitMidi, which hands the sequencer's sender to the
 * sub-controls and attaches TickHandler; opening a MIDI file sets the tick intervals the counters
 * use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Data;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;
using System.IO.Ports;
using System.Runtime.Serialization.Formatters.Binary;


using GradientControls;
using GridDefinitions;
using Microsoft.Win32;
using MidiHandler;
using Multimedia.Midi;
using Multimedia.Midi.UI;
using Timebase;
using Tracks;
using XY_Controller;
using CodeProject.Dialog;
using Programs;
using GMS.Instruments.LED;
using GMS.Instruments.Common;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using BitmapButton;
using Presets;



namespace TheGrid
{
    /// <summary>
    /// The form also implements IMRUClient, so the recent-files menu can call OpenMRUFile. The 16
    /// track controls are reached by index through trackControls, which AttachTrackControls fills
    /// in the constructor.
    /// </summary>
    [Serializable]
    public class MainForm : System.Windows.Forms.Form, IMRUClient
    {
        /// <summary>
        /// Number of track controls and MIDI channels handled. It sizes trackControls, bounds the
        /// setup-file track loop and sets the channel count for the all-notes-off loop in
        /// stopButton_Click.
        /// </summary>
        private const int TrackCount = 16;
        System.Windows.Forms.MainMenu mainMenu1;
        System.Windows.Forms.MenuItem fileMenuItem;
        System.Windows.Forms.MenuItem fileExitMenuItem;
        System.Windows.Forms.MenuItem midiMenuItem;
        System.Windows.Forms.MenuItem midiInputDeviceMenuItem;
        System.Windows.Forms.MenuItem midiOutputDeviceMenuItem;
        System.Windows.Forms.MenuItem midiSeperator1MenuItem;
        System.Windows.Forms.MenuItem midiMasterEnabledMenuItem;
        System.Windows.Forms.MenuItem midiSlaveEnabledMenuItem;
        System.Windows.Forms.MenuItem helpMenuItem;
        System.Windows.Forms.MenuItem helpAboutMenuItem;
        System.Windows.Forms.GroupBox trackGroupBox;
        System.Windows.Forms.GroupBox playbackGroupBox;
        /// <summary>
        /// Full path of the MIDI file last passed to OpenMidiFile.
        /// </summary>
        private string midiFullPath;
        private Multimedia.Midi.Sequencer sequencer1;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;

        /// <summary>
        /// Index i holds the control whose TrackNumber is i + 1, so the index plus one is the
        /// sequencer track number used by OnTrackMute and OnTrackSolo.
        /// </summary>
        private Tracks.TrackControl[] trackControls = new Tracks.TrackControl[TrackCount];
        /// <summary>
        /// Sequencer ticks per thirty-second note. It starts at 24 and is replaced by
        /// mainTimeBase.SetTimeBase when a MIDI file is opened.
        /// </summary>
        private int thirtysecondInterval = 24;
        /// <summary>
        /// Ticks counted since the last thirty-second boundary; TickHandler resets it to zero each
        /// time it reaches thirtysecondInterval.
        /// </summary>
        private int thirtysecondCounter = 0;
        /// <summary>
        /// Thirty-second notes counted since the last beat flash; after eight of them (one quarter
        /// note) the LED lights and the position bar updates.
        /// </summary>
        private int numberThirtySecondNotes = 0;
        /// <summary>
        /// Ticks per half note, set to twice the file's division (ticks per quarter note). It stays
        /// 0 until a file is opened, so halfCounter is reset on every tick until then.
        /// </summary>
        private int halfInterval = 0;
        /// <summary>
        /// Position in ticks within the current half note. TillNext uses it to work out how long a
        /// grid note waits before it sounds.
        /// </summary>
        private int halfCounter = 0;
        private MidiHandler.MidiHandler midiHandler;
        /// <summary>
        /// Setup file named on the command line. OnLoad reads it once the form loads; it stays
        /// empty when no argument was given.
        /// </summary>
        private string inputParameters;
        private GMS.Instruments.Common.ImageCollection ImageCollection1;
        private System.Timers.Timer timer1;
        private BitmapButton.BitmapButton mute;
        private BitmapButton.BitmapButton solo;
        private GMS.Instruments.LED.LED led1;
        private System.Windows.Forms.Label tempoLabel;
        private System.Windows.Forms.NumericUpDown tempoNumericUpDown;
        private BitmapButton.BitmapButton startButton;
        private BitmapButton.BitmapButton continueButton;
        private BitmapButton.BitmapButton stopButton;
        private DevExpress.XtraEditors.CheckEdit loopCheck;
        private Presets.Presets trackPresets;
        private Timebase.MidiDelay midiDelay1;
        private XY_Controller.XYController xyController1;
        private BitmapButton.BitmapButton resetButton;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.MenuItem fileOpenMenuItem;
        private System.Windows.Forms.ToolTip toolTip1;
        private GradientControls.ColorTrackBar cTB;
        private System.Windows.Forms.GroupBox TimeBaseGroup;
        private Timebase.TimeBase mainTimeBase;
        private System.Windows.Forms.GroupBox DurationGroup;
        private Timebase.TimeBase durationTimeBase;
        private Programs.ProgramChanges programChanges1;
        private GridDefinitions.GridDefinitionsCntrl gridDefinitionsCntrl1;
        private System.Windows.Forms.MenuItem menuToolTips;
        /// <summary>
        /// True while a Ctrl key is held. Key presses are then shifted to lowercase letters, and
        /// sent notes are also copied into the MIDI delay.
        /// </summary>
        private bool delayActive;
        /// <summary>
        /// Set once an output device opens. Start, thru and the reset messages on stop all require
        /// it.
        /// </summary>
        private bool outputSet;
        /// <summary>
        /// Set once an input device opens; the thru menu requires it together with outputSet.
        /// </summary>
        private bool inputSet;
        private System.Windows.Forms.MenuItem mnuFileMRU;
        private MRUManager mruManager;
        private System.Windows.Forms.MenuItem menuHelp;
        private System.Windows.Forms.Timer timer2;
        private TextBox fileName;
        private Label label3;
        private MenuItem menuThru;
        /// <summary>
        /// Grid notes waiting to sound. Each entry's counter is the number of ticks left; QueueNote
        /// keeps at most one entry per channel and note number.
        /// </summary>
        private ArrayList queuedNotes = new ArrayList();

        /// <summary>
        /// Guard that stops the tempo box and the sequencer's TempoChanged event from updating each
        /// other in a loop; it is false only while one side is writing the other.
        /// </summary>
        private bool updateTempo = true;
        /// <summary>
        /// True while the mouse is held on the XY grid. Each time a queued note is dispatched,
        /// TickHandler then asks the grid definitions for notes again, so holding the mouse keeps
        /// notes repeating.
        /// </summary>
        private bool GridMouseDown = false;
        private MenuItem menuLoad;
        private MenuItem menuSave;
        private MenuItem menuItem1;
        private IContainer components;
        private Tracks.TrackControl trackControl1;
        private Tracks.TrackControl trackControl2;
        private Tracks.TrackControl trackControl3;
        private Tracks.TrackControl trackControl4;
        private Tracks.TrackControl trackControl5;
        private Tracks.TrackControl trackControl6;
        private Tracks.TrackControl trackControl7;
        private Tracks.TrackControl trackControl8;
        private Tracks.TrackControl trackControl9;
        private Tracks.TrackControl trackControl10;
        private Tracks.TrackControl trackControl11;
        private Tracks.TrackControl trackControl12;
        private Tracks.TrackControl trackControl13;
        private Tracks.TrackControl trackControl14;
        private Tracks.TrackControl trackControl15;
        private Tracks.TrackControl trackControl16;
        private MenuItem menuFeedBack;
        private GroupBox groupBox2;
        private DevExpress.XtraEditors.CheckEdit linkCheck;
        private MenuItem menuHome;
        private MenuItem menuReadme;
        #region Windows Form Designer generated code

        #endregion

        /// <summary>
        /// Registry key under the current user where the recent-files list lives. appRegMidi below
        /// it holds the MidiInput, MidiOutput and MidiThru strings.
        /// </summary>
        static string appRegPath = @"Software\Fernwood Software\TheGrid";
        static string appRegMidi = appRegPath + @"\Midi";

        /// <summary>
        /// Builds the controls and assigns hotkeys: a–g pick duration values and q–t pick delay
        /// values, the latter reached with Ctrl through OnKeyPress. It then fills trackControls. If
        /// anything throws, the error is shown and the form closes. The file name is only stored
        /// here; OnLoad reads it.
        /// </summary>
        public MainForm(string filename)
        {
            try
            {
                //
                // Required for Windows Form Designer support
                //
                InitializeComponent();

                this.inputParameters = "";
                this.delayActive = false;
                this.outputSet = false;
                this.inputSet = false;
                // The beat LED stays lit for the 100 ms timer1 runs after each flash.
                this.timer1.Interval = 100;

                this.KeyPress += new KeyPressEventHandler(this.OnKeyPress);
                

                // assign keys to durationTimebaseControl
                this.durationTimeBase.SetKeyCode(0, 'a');
                this.durationTimeBase.SetKeyCode(1, 's');
                this.durationTimeBase.SetKeyCode(2, 'd');
                this.durationTimeBase.SetKeyCode(3, 'f');
                this.durationTimeBase.SetKeyCode(4, 'g');
                
                this.midiDelay1.SetKeyCode(0, 'q');
                this.midiDelay1.SetKeyCode(1, 'w');
                this.midiDelay1.SetKeyCode(2, 'e');
                this.midiDelay1.SetKeyCode(3, 'r');
                this.midiDelay1.SetKeyCode(4, 't');

                // ------ Tracks Menu -------
                this.AttachTrackControls();

                this.cTB.Value = 0;

            }
            catch (System.Exception ex)
            {
                MsgBox.Show(ex.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.Close();
            }
            // An empty name, as passed by Main when there are no arguments, leaves inputParameters
            // as "", and OnLoad then skips loading.
            if (filename.Length != 0)
            {
                this.inputParameters = filename;
            }
        }

        [STAThread]
        static void Main(string[] args)
        {
            // Only the first command-line argument is used, as a setup file path; any further
            // arguments are ignored.
            string filename = "";
            if (args.Length != 0)
            {
                filename = args[0];
            }
            MainForm theApp = new MainForm(filename);
            Application.Run(theApp);
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);

        }

        /// <summary>
        /// Designer layout. Tempo is limited to 25–250 and starts at 25, the sequencer tempo starts
        /// at 500000 microseconds per quarter (120 BPM), and timer1 is tied to the form so its
        /// Elapsed handler runs on the UI thread.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.fileMenuItem = new System.Windows.Forms.MenuItem();
            this.menuLoad = new System.Windows.Forms.MenuItem();
            this.menuSave = new System.Windows.Forms.MenuItem();
            this.mnuFileMRU = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.fileExitMenuItem = new System.Windows.Forms.MenuItem();
            this.midiMenuItem = new System.Windows.Forms.MenuItem();
            this.fileOpenMenuItem = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.midiInputDeviceMenuItem = new System.Windows.Forms.MenuItem();
            this.midiOutputDeviceMenuItem = new System.Windows.Forms.MenuItem();
            this.midiSeperator1MenuItem = new System.Windows.Forms.MenuItem();
            this.midiMasterEnabledMenuItem = new System.Windows.Forms.MenuItem();
            this.midiSlaveEnabledMenuItem = new System.Windows.Forms.MenuItem();
            this.menuThru = new System.Windows.Forms.MenuItem();
            this.helpMenuItem = new System.Windows.Forms.MenuItem();
            this.menuToolTips = new System.Windows.Forms.MenuItem();
            this.menuHelp = new System.Windows.Forms.MenuItem();
            this.menuHome = new System.Windows.Forms.MenuItem();
            this.menuFeedBack = new System.Windows.Forms.MenuItem();
            this.menuReadme = new System.Windows.Forms.MenuItem();
            this.helpAboutMenuItem = new System.Windows.Forms.MenuItem();
            this.trackGroupBox = new System.Windows.Forms.GroupBox();
            this.solo = new BitmapButton.BitmapButton();
            this.mute = new BitmapButton.BitmapButton();
            this.trackControl16 = new Tracks.TrackControl();
            this.trackControl15 = new Tracks.TrackControl();
            this.trackControl14 = new Tracks.TrackControl();
            this.trackControl13 = new Tracks.TrackControl();
            this.trackControl12 = new Tracks.TrackControl();
            this.trackControl11 = new Tracks.TrackControl();
            this.trackControl10 = new Tracks.TrackControl();
            this.trackControl9 = new Tracks.TrackControl();
            this.trackControl8 = new Tracks.TrackControl();
            this.trackControl7 = new Tracks.TrackControl();
            this.trackControl6 = new Tracks.TrackControl();
            this.trackControl5 = new Tracks.TrackControl();
            this.trackControl4 = new Tracks.TrackControl();
            this.trackControl3 = new Tracks.TrackControl();
            this.trackControl2 = new Tracks.TrackControl();
            this.trackControl1 = new Tracks.TrackControl();
            this.trackPresets = new Presets.Presets();
            this.playbackGroupBox = new System.Windows.Forms.GroupBox();
            this.fileName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cTB = new GradientControls.ColorTrackBar();
            this.loopCheck = new DevExpress.XtraEditors.CheckEdit();
            this.led1 = new GMS.Instruments.LED.LED();
            this.ImageCollection1 = new GMS.Instruments.Common.ImageCollection();
            this.tempoLabel = new System.Windows.Forms.Label();
            this.tempoNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.startButton = new BitmapButton.BitmapButton();
            this.continueButton = new BitmapButton.BitmapButton();
            this.stopButton = new BitmapButton.BitmapButton();
            this.sequencer1 = new Multimedia.Midi.Sequencer(this.components);
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.timer1 = new System.Timers.Timer();
            this.xyController1 = new XY_Controller.XYController();
            this.TimeBaseGroup = new System.Windows.Forms.GroupBox();
            this.mainTimeBase = new Timebase.TimeBase();
            this.DurationGroup = new System.Windows.Forms.GroupBox();
            this.durationTimeBase = new Timebase.TimeBase();
            this.programChanges1 = new Programs.ProgramChanges();
            this.gridDefinitionsCntrl1 = new GridDefinitions.GridDefinitionsCntrl();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.resetButton = new BitmapButton.BitmapButton();
            this.midiDelay1 = new Timebase.MidiDelay();
            this.linkCheck = new DevExpress.XtraEditors.CheckEdit();
            this.midiHandler = new MidiHandler.MidiHandler();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.trackGroupBox.SuspendLayout();
            this.playbackGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.loopCheck.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.led1)).BeginInit();
            this.tempoNumericUpDown.BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.timer1)).BeginInit();
            this.TimeBaseGroup.SuspendLayout();
            this.DurationGroup.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.linkCheck.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.fileMenuItem,
            this.midiMenuItem,
            this.helpMenuItem});
            // 
            // fileMenuItem
            // 
            this.fileMenuItem.Index = 0;
            this.fileMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuLoad,
            this.menuSave,
            this.mnuFileMRU,
            this.menuItem1,
            this.fileExitMenuItem});
            this.fileMenuItem.Text = "&File";
            // 
            // menuLoad
            // 
            this.menuLoad.Index = 0;
            this.menuLoad.Text = "Load...";
            this.menuLoad.Click += new System.EventHandler(this.menuLoad_Click);
            // 
            // menuSave
            // 
            this.menuSave.Index = 1;
            this.menuSave.Text = "Save...";
            this.menuSave.Click += new System.EventHandler(this.menuSave_Click);
            // 
            // mnuFileMRU
            // 
            this.mnuFileMRU.Index = 2;
            this.mnuFileMRU.Text = "Recent";
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 3;
            this.menuItem1.Text = "-";
            // 
            // fileExitMenuItem
            // 
            this.fileExitMenuItem.Index = 4;
            this.fileExitMenuItem.Text = "E&xit";
            this.fileExitMenuItem.Click += new System.EventHandler(this.fileExitMenuItem_Click);
            // 
            // midiMenuItem
            // 
            this.midiMenuItem.Index = 1;
            this.midiMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.fileOpenMenuItem,
            this.menuItem2,
            this.midiInputDeviceMenuItem,
            this.midiOutputDeviceMenuItem,
            this.midiSeperator1MenuItem,
            this.midiMasterEnabledMenuItem,
            this.midiSlaveEnabledMenuItem,
            this.menuThru});
            this.midiMenuItem.Text = "&MIDI";
            // 
            // fileOpenMenuItem
            // 
            this.fileOpenMenuItem.Index = 0;
            this.fileOpenMenuItem.Text = "&Open MIDI File...";
            this.fileOpenMenuItem.Click += new System.EventHandler(this.fileOpenMenuItem_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 1;
            this.menuItem2.Text = "-";
            // 
            // midiInputDeviceMenuItem
            // 
            this.midiInputDeviceMenuItem.Index = 2;
            this.midiInputDeviceMenuItem.Text = "&Input Device...";
            this.midiInputDeviceMenuItem.Click += new System.EventHandler(this.midiInputDeviceMenuItem_Click);
            // 
            // midiOutputDeviceMenuItem
            // 
            this.midiOutputDeviceMenuItem.Index = 3;
            this.midiOutputDeviceMenuItem.Text = "&Output Device...";
            this.midiOutputDeviceMenuItem.Click += new System.EventHandler(this.midiOutputDeviceMenuItem_Click);
            // 
            // midiSeperator1MenuItem
            // 
            this.midiSeperator1MenuItem.Index = 4;
            this.midiSeperator1MenuItem.Text = "-";
            
            // 
            // midiMasterEnabledMenuItem
            // 
            this.midiMasterEnabledMenuItem.Index = 5;
            this.midiMasterEnabledMenuItem.Text = "&Master Enabled";
            this.midiMasterEnabledMenuItem.Click += new System.EventHandler(this.midiMasterEnabledMenuItem_Click);
            // 
            // midiSlaveEnabledMenuItem
            // 
            this.midiSlaveEnabledMenuItem.Index = 6;
            this.midiSlaveEnabledMenuItem.Text = "&Slave Enabled";
            this.midiSlaveEnabledMenuItem.Click += new System.EventHandler(this.midiSlaveEnabledMenuItem_Click);
            // 
            // menuThru
            // 
            this.menuThru.Index = 7;
            this.menuThru.Text = "Thru Enabled";
            this.menuThru.Click += new System.EventHandler(this.menuThru_Click);
            // 
            // helpMenuItem
            // 
            this.helpMenuItem.Index = 2;
            this.helpMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuToolTips,
            this.menuHelp,
            this.menuHome,
            this.menuFeedBack,
            this.menuReadme,
            this.helpAboutMenuItem});
            this.helpMenuItem.Text = "&Help";
            // 
            // menuToolTips
            // 
            this.menuToolTips.Checked = true;
            this.menuToolTips.Index = 0;
            this.menuToolTips.Text = "Tool Tips Enabled";
            this.menuToolTips.Click += new System.EventHandler(this.menuToolTips_Click);
            // 
            // menuHelp
            // 
            this.menuHelp.Index = 1;
            this.menuHelp.Text = "Help File...";
            this.menuHelp.Click += new System.EventHandler(this.menuHelp_Click);
            // 
            // menuHome
            // 
            this.menuHome.Index = 2;
            this.menuHome.Text = "Fernwood Home Page...";
            this.menuHome.Click += new System.EventHandler(this.menuHome_Click);
            // 
            // menuFeedBack
            // 
            this.menuFeedBack.Index = 3;
            this.menuFeedBack.Text = "Feedback...";
            this.menuFeedBack.Click += new System.EventHandler(this.menuFeedBack_Click);
            // 
            // menuReadme
            // 
            this.menuReadme.Index = 4;
            this.menuReadme.Text = "Readme...";
            this.menuReadme.Click += new System.EventHandler(this.menuReadme_Click);
            // 
            // helpAboutMenuItem
            // 
            this.helpAboutMenuItem.Index = 5;
            this.helpAboutMenuItem.Text = "&About...";
            this.helpAboutMenuItem.Click += new System.EventHandler(this.helpAboutMenuItem_Click);
            // 
            // trackGroupBox
            // 
            this.trackGroupBox.BackColor = System.Drawing.Color.WhiteSmoke;
            this.trackGroupBox.Controls.Add(this.solo);
            this.trackGroupBox.Controls.Add(this.mute);
            this.trackGroupBox.Controls.Add(this.trackControl16);
            this.trackGroupBox.Controls.Add(this.trackControl15);
            this.trackGroupBox.Controls.Add(this.trackControl14);
            this.trackGroupBox.Controls.Add(this.trackControl13);
            this.trackGroupBox.Controls.Add(this.trackControl12);
            this.trackGroupBox.Controls.Add(this.trackControl11);
            this.trackGroupBox.Controls.Add(this.trackControl10);
            this.trackGroupBox.Controls.Add(this.trackControl9);
            this.trackGroupBox.Controls.Add(this.trackControl8);
            this.trackGroupBox.Controls.Add(this.trackControl7);
            this.trackGroupBox.Controls.Add(this.trackControl6);
            this.trackGroupBox.Controls.Add(this.trackControl5);
            this.trackGroupBox.Controls.Add(this.trackControl4);
            this.trackGroupBox.Controls.Add(this.trackControl3);
            this.trackGroupBox.Controls.Add(this.trackControl2);
            this.trackGroupBox.Controls.Add(this.trackControl1);
            this.trackGroupBox.Controls.Add(this.trackPresets);
            this.trackGroupBox.Location = new System.Drawing.Point(560, 8);
            this.trackGroupBox.Name = "trackGroupBox";
            this.trackGroupBox.Size = new System.Drawing.Size(184, 480);
            this.trackGroupBox.TabIndex = 23;
            this.trackGroupBox.TabStop = false;
            this.trackGroupBox.Text = "MIDI Tracks";
            // 
            // solo
            // 
            this.solo.BorderColor = System.Drawing.Color.Black;
            this.solo.FocusRectangleEnabled = false;
            this.solo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.solo.Image = null;
            this.solo.ImageBorderColor = System.Drawing.Color.Chocolate;
            this.solo.ImageBorderEnabled = true;
            this.solo.ImageDropShadow = true;
            this.solo.ImageFocused = null;
            this.solo.ImageInactive = null;
            this.solo.ImageMouseOver = null;
            this.solo.ImageNormal = null;
            this.solo.ImagePressed = null;
            this.solo.InnerBorderColor = System.Drawing.Color.Gainsboro;
            this.solo.InnerBorderColor_Focus = System.Drawing.Color.LightGray;
            this.solo.InnerBorderColor_MouseOver = System.Drawing.Color.DeepSkyBlue;
            this.solo.Location = new System.Drawing.Point(50, 14);
            this.solo.Name = "solo";
            this.solo.OffsetPressedContent = true;
            this.solo.Padding = 2;
            this.solo.Size = new System.Drawing.Size(17, 17);
            this.solo.StretchImage = false;
            this.solo.TabIndex = 23;
            this.solo.Text = "S";
            this.solo.TextDropShadow = false;
            this.toolTip1.SetToolTip(this.solo, "UnSolo all tracks");
            this.solo.Click += new System.EventHandler(this.solo_Click);
            // 
            // mute
            // 
            this.mute.BorderColor = System.Drawing.Color.Black;
            this.mute.FocusRectangleEnabled = false;
            this.mute.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mute.Image = null;
            this.mute.ImageBorderColor = System.Drawing.Color.Chocolate;
            this.mute.ImageBorderEnabled = true;
            this.mute.ImageDropShadow = true;
            this.mute.ImageFocused = null;
            this.mute.ImageInactive = null;
            this.mute.ImageMouseOver = null;
            this.mute.ImageNormal = null;
            this.mute.ImagePressed = null;
            this.mute.InnerBorderColor = System.Drawing.Color.Gainsboro;
            this.mute.InnerBorderColor_Focus = System.Drawing.Color.LightGray;
            this.mute.InnerBorderColor_MouseOver = System.Drawing.Color.DeepSkyBlue;
            this.mute.Location = new System.Drawing.Point(30, 14);
            this.mute.Name = "mute";
            this.mute.OffsetPressedContent = true;
            this.mute.Padding = 2;
            this.mute.Size = new System.Drawing.Size(17, 17);
            this.mute.StretchImage = false;
            this.mute.TabIndex = 22;
            this.mute.Text = "M";
            this.mute.TextDropShadow = false;
            this.toolTip1.SetToolTip(this.mute, "UnMute all tracks");
            this.mute.Click += new System.EventHandler(this.mute_Click);
            // 
            // trackControl16
            // 
            this.trackControl16.BackColor = System.Drawing.Color.WhiteSmoke;
            this.trackControl16.Enabled = false;
            this.trackControl16.Location = new System.Drawing.Point(8, 384);
            this.trackControl16.Mute = false;
            this.trackControl16.Name = "trackControl16";
            this.trackControl16.Size = new System.Drawing.Size(168, 24);
            this.trackControl16.Solo = false;
            this.trackControl16.TabIndex = 40;
            this.trackControl16.TrackName = "";
            this.trackControl16.TrackNumber = 16;
            // 
            // trackControl15
            // 
            this.trackControl15.BackColor = System.Drawing.Color.WhiteSmoke;
            this.trackControl15.Enabled = false;
            this.trackControl15.Location = new System.Drawing.Point(8, 360);
            this.trackControl15.Mute = false;
            this.trackControl15.Name = "trackControl15";
            this.trackControl15.Size = new System.Drawing.Size(168, 24);
            this.trackControl15.Solo = false;
            this.trackControl15.TabIndex = 39;
            this.trackControl15.TrackName = "";
            this.trackControl15.TrackNumber = 15;
            // 
            // trackControl14
            // 
            this.trackControl14.BackColor = System.Drawing.Color.WhiteSmoke;
            this.trackControl14.Enabled = false;
            this.trackControl14.Location = new System.Drawing.Point(8, 336);
            this.trackControl14.Mute = false;
            this.trackControl14.Name = "trackControl14";
            this.trackControl14.Size = new System.Drawing.Size(168, 24);
            this.trackControl14.Solo = false;
            this.trackControl14.TabIndex = 38;
            this.trackControl14.TrackName = "";
            this.trackControl14.TrackNumber = 14;
            // 
            // trackControl13
            // 
            this.trackControl13.BackColor = System.Drawing.Color.WhiteSmoke;
            this.trackControl13.Enabled = false;
            this.trackControl13.Location = new System.Drawing.Point(8, 312);
            this.trackControl13.Mute = false;
            this.trackControl13.Name = "trackControl13";
            this.trackControl13.Size = new System.Drawing.Size(168, 24);
            this.trackControl13.Solo = false;
            this.trackControl13.TabIndex = 37;
            this.trackControl13.TrackName = "";
            this.trackControl13.TrackNumber = 13;
            // 
            // trackControl12
            // 
            this.trackControl12.BackColor = System.Drawing.Color.WhiteSmoke;
            this.trackControl12.Enabled = false;
            this.trackControl12.Location = new System.Drawing.Point(8, 288);
            this.trackControl12.Mute = false;
            this.trackControl12.Name = "trackControl12";
            this.trackControl12.Size = new System.Drawing.Size(168, 24);
            this.trackControl12.Solo = false;
            this.trackControl12.TabIndex = 36;
            this.trackControl12.TrackName = "";
            this.trackControl12.TrackNumber = 12;
            // 
            // trackControl11
            // 
            this.trackControl11.BackColor = System.Drawing.Color.WhiteSmoke;
            this.trackControl11.Enabled = false;
            this.trackControl11.Location = new System.Drawing.Point(8, 264);
            this.trackControl11.Mute = false;
            this.trackControl11.Name = "trackControl11";
            this.trackControl11.Size = new System.Drawing.Size(168, 24);
            this.trackControl11.Solo = false;
            this.trackControl11.TabIndex = 35;
            this.trackControl11.TrackName = "";
            this.trackControl11.TrackNumber = 11;
            // 
            // trackControl10
            // 
            this.trackControl10.BackColor = System.Drawing.Color.WhiteSmoke;
            this.trackControl10.Enabled = false;
            this.trackControl10.Location = new System.Drawing.Point(8, 240);
            this.trackControl10.Mute = false;
            this.trackControl10.Name = "trackControl10";
            this.trackControl10.Size = new System.Drawing.Size(168, 24);
            this.trackControl10.Solo = false;
            this.trackControl10.TabIndex = 34;
            this.trackControl10.TrackName = "";
            this.trackControl10.TrackNumber = 10;
            // 
            // trackControl9
            // 
            this.trackControl9.BackColor = System.Drawing.Color.WhiteSmoke;
            this.trackControl9.Enabled = false;
            this.trackControl9.Location = new System.Drawing.Point(8, 216);
            this.trackControl9.Mute = false;
            this.trackControl9.Name = "trackControl9";
            this.trackControl9.Size = new System.Drawing.Size(168, 24);
            this.trackControl9.Solo = false;
            this.trackControl9.TabIndex = 33;
            this.trackControl9.TrackName = "";
            this.trackControl9.TrackNumber = 9;
            // 
            // trackControl8
            // 
            this.trackControl8.BackColor = System.Drawing.Color.WhiteSmoke;
            this.trackControl8.Enabled = false;
            this.trackControl8.Location = new System.Drawing.Point(8, 192);
            this.trackControl8.Mute = false;
            this.trackControl8.Name = "trackControl8";
            this.trackControl8.Size = new System.Drawing.Size(168, 24);
            this.trackControl8.Solo = false;
            this.trackControl8.TabIndex = 32;
            this.trackControl8.TrackName = "";
            this.trackControl8.TrackNumber = 8;
            // 
            // trackControl7
            // 
            this.trackControl7.BackColor = System.Drawing.Color.WhiteSmoke;
            this.trackControl7.Enabled = false;
            this.trackControl7.Location = new System.Drawing.Point(8, 144);
            this.trackControl7.Mute = false;
            this.trackControl7.Name = "trackControl7";
            this.trackControl7.Size = new System.Drawing.Size(168, 24);
            this.trackControl7.Solo = false;
            this.trackControl7.TabIndex = 31;
            this.trackControl7.TrackName = "";
            this.trackControl7.TrackNumber = 6;
            // 
            // trackControl6
            // 
            this.trackControl6.BackColor = System.Drawing.Color.WhiteSmoke;
            this.trackControl6.Enabled = false;
            this.trackControl6.Location = new System.Drawing.Point(8, 168);
            this.trackControl6.Mute = false;
            this.trackControl6.Name = "trackControl6";
            this.trackControl6.Size = new System.Drawing.Size(168, 24);
            this.trackControl6.Solo = false;
            this.trackControl6.TabIndex = 30;
            this.trackControl6.TrackName = "";
            this.trackControl6.TrackNumber = 7;
            // 
            // trackControl5
            // 
            this.trackControl5.BackColor = System.Drawing.Color.WhiteSmoke;
            this.trackControl5.Enabled = false;
            this.trackControl5.Location = new System.Drawing.Point(8, 120);
            this.trackControl5.Mute = false;
            this.trackControl5.Name = "trackControl5";
            this.trackControl5.Size = new System.Drawing.Size(168, 24);
            this.trackControl5.Solo = false;
            this.trackControl5.TabIndex = 29;
            this.trackControl5.TrackName = "";
            this.trackControl5.TrackNumber = 5;
            // 
            // trackControl4
            // 
            this.trackControl4.BackColor = System.Drawing.Color.WhiteSmoke;
            this.trackControl4.Enabled = false;
            this.trackControl4.Location = new System.Drawing.Point(8, 96);
            this.trackControl4.Mute = false;
            this.trackControl4.Name = "trackControl4";
            this.trackControl4.Size = new System.Drawing.Size(168, 24);
            this.trackControl4.Solo = false;
            this.trackControl4.TabIndex = 28;
            this.trackControl4.TrackName = "";
            this.trackControl4.TrackNumber = 4;
            // 
            // trackControl3
            // 
            this.trackControl3.BackColor = System.Drawing.Color.WhiteSmoke;
            this.trackControl3.Enabled = false;
            this.trackControl3.Location = new System.Drawing.Point(8, 72);
            this.trackControl3.Mute = false;
            this.trackControl3.Name = "trackControl3";
            this.trackControl3.Size = new System.Drawing.Size(168, 24);
            this.trackControl3.Solo = false;
            this.trackControl3.TabIndex = 27;
            this.trackControl3.TrackName = "";
            this.trackControl3.TrackNumber = 3;
            // 
            // trackControl2
            // 
            this.trackControl2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.trackControl2.Enabled = false;
            this.trackControl2.Location = new System.Drawing.Point(8, 48);
            this.trackControl2.Mute = false;
            this.trackControl2.Name = "trackControl2";
            this.trackControl2.Size = new System.Drawing.Size(168, 24);
            this.trackControl2.Solo = false;
            this.trackControl2.TabIndex = 26;
            this.trackControl2.TrackName = "";
            this.trackControl2.TrackNumber = 2;
            // 
            // trackControl1
            // 
            this.trackControl1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.trackControl1.Enabled = false;
            this.trackControl1.Location = new System.Drawing.Point(8, 24);
            this.trackControl1.Mute = false;
            this.trackControl1.Name = "trackControl1";
            this.trackControl1.Size = new System.Drawing.Size(168, 24);
            this.trackControl1.Solo = false;
            this.trackControl1.TabIndex = 25;
            this.trackControl1.TrackName = "";
            this.trackControl1.TrackNumber = 1;
            // 
            // trackPresets
            // 
            this.trackPresets.EnableMessageBox = true;
            this.trackPresets.Location = new System.Drawing.Point(15, 416);
            this.trackPresets.Name = "trackPresets";
            this.trackPresets.NumberofControls = 16;
            this.trackPresets.Size = new System.Drawing.Size(154, 61);
            this.trackPresets.TabIndex = 24;
            this.trackPresets.Title = "S/M Presets";
            this.trackPresets.GetValue += new Presets.MyGetValue(this.trackPresets_GetValue);
            this.trackPresets.SetValue += new Presets.MySetValue(this.trackPresets_SetValue);
            // 
            // playbackGroupBox
            // 
            this.playbackGroupBox.Controls.Add(this.fileName);
            this.playbackGroupBox.Controls.Add(this.label3);
            this.playbackGroupBox.Controls.Add(this.cTB);
            this.playbackGroupBox.Controls.Add(this.loopCheck);
            this.playbackGroupBox.Controls.Add(this.led1);
            this.playbackGroupBox.Controls.Add(this.tempoLabel);
            this.playbackGroupBox.Controls.Add(this.tempoNumericUpDown);
            this.playbackGroupBox.Controls.Add(this.startButton);
            this.playbackGroupBox.Controls.Add(this.continueButton);
            this.playbackGroupBox.Controls.Add(this.stopButton);
            this.playbackGroupBox.Location = new System.Drawing.Point(297, 400);
            this.playbackGroupBox.Name = "playbackGroupBox";
            this.playbackGroupBox.Size = new System.Drawing.Size(255, 88);
            this.playbackGroupBox.TabIndex = 24;
            this.playbackGroupBox.TabStop = false;
            this.playbackGroupBox.Text = "Playback";
            // 
            // fileName
            // 
            this.fileName.BackColor = System.Drawing.Color.WhiteSmoke;
            this.fileName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.fileName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fileName.ForeColor = System.Drawing.Color.Navy;
            this.fileName.Location = new System.Drawing.Point(64, 66);
            this.fileName.Name = "fileName";
            this.fileName.ReadOnly = true;
            this.fileName.Size = new System.Drawing.Size(176, 13);
            this.fileName.TabIndex = 61;
            this.fileName.Text = "";
            this.toolTip1.SetToolTip(this.fileName, "Current midi file");
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 66);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(56, 14);
            this.label3.TabIndex = 60;
            this.label3.Text = "Midi File :";
            // 
            // cTB
            // 
            this.cTB.BarBorderColor = System.Drawing.Color.Black;
            this.cTB.BarColor = System.Drawing.Color.AliceBlue;
            this.cTB.BarOrientation = GradientControls.Orientations.Horizontal;
            this.cTB.ControlCornerStyle = GradientControls.CornerStyles.Angled;
            this.cTB.Location = new System.Drawing.Point(8, 16);
            this.cTB.Maximum = 100;
            this.cTB.MaximumValueSide = GradientControls.Poles.Right;
            this.cTB.Minimum = 0;
            this.cTB.Name = "cTB";
            this.cTB.Size = new System.Drawing.Size(136, 16);
            this.cTB.TabIndex = 32;
            this.toolTip1.SetToolTip(this.cTB, "Playback position");
            this.cTB.TrackerBorderColor = System.Drawing.Color.Navy;
            this.cTB.TrackerColor = System.Drawing.Color.DeepSkyBlue;
            this.cTB.TrackerSize = 6;
            this.cTB.Value = 0;
            this.cTB.MouseUp +=new System.Windows.Forms.MouseEventHandler(this.cTB_MouseUp);
            this.cTB.MouseDown +=new System.Windows.Forms.MouseEventHandler(this.cTB_MouseDown);
            this.cTB.Scroll +=new GradientControls.ColorTrackBar.ScrollEventHandler(this.cTB_Slide);
            
            // 
            // loopCheck
            // 
            this.loopCheck.Location = new System.Drawing.Point(72, 40);
            this.loopCheck.Name = "loopCheck";
            this.loopCheck.Properties.AllowFocused = false;
            this.loopCheck.Properties.Caption = "Loop";
            this.loopCheck.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Style10;
            this.loopCheck.Size = new System.Drawing.Size(48, 22);
            this.loopCheck.TabIndex = 31;
            this.toolTip1.SetToolTip(this.loopCheck, "Set to loop on playback");
            // 
            // led1
            // 
            this.led1.AntiAlias = false;
            this.led1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.led1.BorderType = GMS.Instruments.Common.BevelTypeEnum.Etched;
            this.led1.BorderWidth = 1;
            this.led1.Images = this.ImageCollection1;
            this.led1.Location = new System.Drawing.Point(216, 32);
            this.led1.Name = "led1";
            this.led1.Size = new System.Drawing.Size(14, 14);
            this.led1.Styles.Create("Style1", "On", "Off", System.Drawing.Color.Red, System.Drawing.Color.Black, GMS.Instruments.Common.LEDShapeStyle.Circle);
            this.led1.TabIndex = 30;
            this.led1.LEDs.UpdateItem(0, "Style1");
            // 
            // ImageCollection1
            // 
            this.ImageCollection1.DataStream = ((GMS.Instruments.Common.XMLDataType)(resources.GetObject("ImageCollection1.DataStream")));
            // 
            // tempoLabel
            // 
            this.tempoLabel.Location = new System.Drawing.Point(168, 8);
            this.tempoLabel.Name = "tempoLabel";
            this.tempoLabel.Size = new System.Drawing.Size(40, 16);
            this.tempoLabel.TabIndex = 29;
            this.tempoLabel.Text = "Tempo";
            this.tempoLabel.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // tempoNumericUpDown
            // 
            this.tempoNumericUpDown.BackColor = System.Drawing.Color.White;
            this.tempoNumericUpDown.Location = new System.Drawing.Point(160, 32);
            this.tempoNumericUpDown.Maximum = new decimal(new int[] {
            250,
            0,
            0,
            0});
            this.tempoNumericUpDown.Minimum = new decimal(new int[] {
            25,
            0,
            0,
            0});
            this.tempoNumericUpDown.Name = "tempoNumericUpDown";
            this.tempoNumericUpDown.Size = new System.Drawing.Size(48, 20);
            this.tempoNumericUpDown.TabIndex = 28;
            this.tempoNumericUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.tempoNumericUpDown.Value = new decimal(new int[] {
            25,
            0,
            0,
            0});
            this.tempoNumericUpDown.ValueChanged += new System.EventHandler(this.tempoNumericUpDown_ValueChanged);
            // 
            // startButton
            // 
            this.startButton.BackColor = System.Drawing.Color.LightGray;
            this.startButton.BorderColor = System.Drawing.Color.Black;
            this.startButton.Enabled = false;
            this.startButton.FocusRectangleEnabled = false;
            this.startButton.Image = null;
            this.startButton.ImageBorderColor = System.Drawing.Color.Chocolate;
            this.startButton.ImageBorderEnabled = false;
            this.startButton.ImageDropShadow = false;
            this.startButton.ImageFocused = null;
            this.startButton.ImageInactive = null;
            this.startButton.ImageMouseOver = null;
            this.startButton.ImageNormal = ((System.Drawing.Image)(resources.GetObject("startButton.ImageNormal")));
            this.startButton.ImagePressed = ((System.Drawing.Image)(resources.GetObject("startButton.ImagePressed")));
            this.startButton.InnerBorderColor = System.Drawing.Color.LightGray;
            this.startButton.InnerBorderColor_Focus = System.Drawing.Color.LightBlue;
            this.startButton.InnerBorderColor_MouseOver = System.Drawing.Color.DeepSkyBlue;
            this.startButton.Location = new System.Drawing.Point(8, 37);
            this.startButton.Name = "startButton";
            this.startButton.OffsetPressedContent = true;
            this.startButton.Padding = 0;
            this.startButton.Size = new System.Drawing.Size(24, 24);
            this.startButton.StretchImage = false;
            this.startButton.TabIndex = 24;
            this.startButton.Text = "Start";
            this.startButton.TextDropShadow = true;
            this.toolTip1.SetToolTip(this.startButton, "Start midi file playback");
            this.startButton.Click += new System.EventHandler(this.startButton_Click);
            // 
            // continueButton
            // 
            this.continueButton.BackColor = System.Drawing.Color.LightGray;
            this.continueButton.BorderColor = System.Drawing.Color.Black;
            this.continueButton.Enabled = false;
            this.continueButton.FocusRectangleEnabled = false;
            this.continueButton.Image = null;
            this.continueButton.ImageBorderColor = System.Drawing.Color.Chocolate;
            this.continueButton.ImageBorderEnabled = false;
            this.continueButton.ImageDropShadow = false;
            this.continueButton.ImageFocused = null;
            this.continueButton.ImageInactive = null;
            this.continueButton.ImageMouseOver = null;
            this.continueButton.ImageNormal = null;
            this.continueButton.ImagePressed = null;
            this.continueButton.InnerBorderColor = System.Drawing.Color.LightGray;
            this.continueButton.InnerBorderColor_Focus = System.Drawing.Color.LightBlue;
            this.continueButton.InnerBorderColor_MouseOver = System.Drawing.Color.DeepSkyBlue;
            this.continueButton.Location = new System.Drawing.Point(232, 8);
            this.continueButton.Name = "continueButton";
            this.continueButton.OffsetPressedContent = true;
            this.continueButton.Padding = 0;
            this.continueButton.Size = new System.Drawing.Size(16, 16);
            this.continueButton.StretchImage = false;
            this.continueButton.TabIndex = 25;
            this.continueButton.Text = "Continue";
            this.continueButton.TextDropShadow = true;
            this.continueButton.Visible = false;
            this.continueButton.Click += new System.EventHandler(this.continueButton_Click);
            // 
            // stopButton
            // 
            this.stopButton.BackColor = System.Drawing.Color.LightGray;
            this.stopButton.BorderColor = System.Drawing.Color.Black;
            this.stopButton.Enabled = false;
            this.stopButton.FocusRectangleEnabled = false;
            this.stopButton.Image = null;
            this.stopButton.ImageBorderColor = System.Drawing.Color.Chocolate;
            this.stopButton.ImageBorderEnabled = false;
            this.stopButton.ImageDropShadow = false;
            this.stopButton.ImageFocused = null;
            this.stopButton.ImageInactive = null;
            this.stopButton.ImageMouseOver = null;
            this.stopButton.ImageNormal = ((System.Drawing.Image)(resources.GetObject("stopButton.ImageNormal")));
            this.stopButton.ImagePressed = ((System.Drawing.Image)(resources.GetObject("stopButton.ImagePressed")));
            this.stopButton.InnerBorderColor = System.Drawing.Color.LightGray;
            this.stopButton.InnerBorderColor_Focus = System.Drawing.Color.LightBlue;
            this.stopButton.InnerBorderColor_MouseOver = System.Drawing.Color.DeepSkyBlue;
            this.stopButton.Location = new System.Drawing.Point(40, 37);
            this.stopButton.Name = "stopButton";
            this.stopButton.OffsetPressedContent = true;
            this.stopButton.Padding = 0;
            this.stopButton.Size = new System.Drawing.Size(24, 24);
            this.stopButton.StretchImage = false;
            this.stopButton.TabIndex = 26;
            this.stopButton.Text = "Stop";
            this.stopButton.TextDropShadow = true;
            this.toolTip1.SetToolTip(this.stopButton, "Stop midi file playback");
            this.stopButton.Click += new System.EventHandler(this.stopButton_Click);
            // 
            // sequencer1
            // 
            this.sequencer1.MasterEnabled = false;
            this.sequencer1.Position = 0;
            this.sequencer1.SlaveEnabled = false;
            this.sequencer1.SongPositionPointer = 0;
            this.sequencer1.Tempo = 500000;
            this.sequencer1.EndReached += new System.EventHandler(this.sequencer1_EndReached);
            this.sequencer1.TempoChanged += new EventHandler(TempoChangedHandler);
            

            // 
            // openFileDialog1
            // 
            this.openFileDialog1.DefaultExt = "mid";
            this.openFileDialog1.Filter = "MIDI Files|*.mid";
            this.openFileDialog1.Title = "Open MIDI File";
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.SynchronizingObject = this;
            this.timer1.Elapsed += new System.Timers.ElapsedEventHandler(this.timer1_Elapsed);
            // 
            // xyController1
            // 
            this.xyController1.ActiveColor = System.Drawing.Color.Blue;
            this.xyController1.BackColor = System.Drawing.Color.Azure;
            this.xyController1.BorderColor = System.Drawing.Color.Navy;
            this.xyController1.BorderWidth = 10;
            this.xyController1.GridColor = System.Drawing.Color.PaleTurquoise;
            this.xyController1.GridEnabled = true;
            this.xyController1.GridInterval = 25;
            this.xyController1.Location = new System.Drawing.Point(296, 8);
            this.xyController1.Name = "xyController1";
            this.xyController1.Size = new System.Drawing.Size(256, 256);
            this.xyController1.TabIndex = 26;
            this.xyController1.TheMouseDown = false;
            this.xyController1.XMax = 200;
            this.xyController1.YMax = 200;
            this.xyController1.GridMouseDown += new System.EventHandler(this.xyController1_GridMouseDown);
            this.xyController1.XYMouseWheel += new XY_Controller.MouseWheelEventHandler(this.xyController1_XYMouseWheel);
            this.xyController1.GridMouseUp +=new EventHandler(xyController1_GridMouseUp);
            // 
            // TimeBaseGroup
            // 
            this.TimeBaseGroup.Controls.Add(this.mainTimeBase);
            this.TimeBaseGroup.Location = new System.Drawing.Point(153, 400);
            this.TimeBaseGroup.Name = "TimeBaseGroup";
            this.TimeBaseGroup.Size = new System.Drawing.Size(136, 88);
            this.TimeBaseGroup.TabIndex = 30;
            this.TimeBaseGroup.TabStop = false;
            this.TimeBaseGroup.Text = "Time Value";
            // 
            // mainTimeBase
            // 
            this.mainTimeBase.BackColor = System.Drawing.Color.WhiteSmoke;
            this.mainTimeBase.CurrentNote = 0;
            this.mainTimeBase.Data = ((Timebase.TBData)(resources.GetObject("mainTimeBase.Data")));
            this.mainTimeBase.Location = new System.Drawing.Point(12, 12);
            this.mainTimeBase.Name = "mainTimeBase";
            this.mainTimeBase.Size = new System.Drawing.Size(112, 72);
            this.mainTimeBase.TabIndex = 30;
            this.mainTimeBase.ValueChanged += new System.EventHandler(this.mainTimeBase_ValueChanged);
            // 
            // DurationGroup
            // 
            this.DurationGroup.Controls.Add(this.durationTimeBase);
            this.DurationGroup.Location = new System.Drawing.Point(8, 400);
            this.DurationGroup.Name = "DurationGroup";
            this.DurationGroup.Size = new System.Drawing.Size(136, 88);
            this.DurationGroup.TabIndex = 33;
            this.DurationGroup.TabStop = false;
            this.DurationGroup.Text = "Duration";
            // 
            // durationTimeBase
            // 
            this.durationTimeBase.BackColor = System.Drawing.Color.WhiteSmoke;
            this.durationTimeBase.CurrentNote = 0;
            this.durationTimeBase.Data = ((Timebase.TBData)(resources.GetObject("durationTimeBase.Data")));
            this.durationTimeBase.Location = new System.Drawing.Point(12, 12);
            this.durationTimeBase.Name = "durationTimeBase";
            this.durationTimeBase.Size = new System.Drawing.Size(112, 72);
            this.durationTimeBase.TabIndex = 30;
            this.durationTimeBase.ValueChanged += new System.EventHandler(this.durationTimeBase_ValueChanged);
            // 
            // programChanges1
            // 
            this.programChanges1.BackColor = System.Drawing.Color.Gainsboro;
            this.programChanges1.Location = new System.Drawing.Point(8, 176);
            this.programChanges1.Name = "programChanges1";
            this.programChanges1.Size = new System.Drawing.Size(280, 88);
            this.programChanges1.TabIndex = 36;
            // 
            // gridDefinitionsCntrl1
            // 
            this.gridDefinitionsCntrl1.Location = new System.Drawing.Point(8, 8);
            this.gridDefinitionsCntrl1.Name = "gridDefinitionsCntrl1";
            this.gridDefinitionsCntrl1.Size = new System.Drawing.Size(288, 168);
            this.gridDefinitionsCntrl1.TabIndex = 37;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.resetButton);
            this.groupBox2.Controls.Add(this.midiDelay1);
            this.groupBox2.Location = new System.Drawing.Point(8, 272);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(136, 120);
            this.groupBox2.TabIndex = 58;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Midi Delay";
            // 
            // resetButton
            // 
            this.resetButton.BackColor = System.Drawing.Color.LightGray;
            this.resetButton.BorderColor = System.Drawing.Color.Black;
            this.resetButton.FocusRectangleEnabled = false;
            this.resetButton.Image = null;
            this.resetButton.ImageBorderColor = System.Drawing.Color.Chocolate;
            this.resetButton.ImageBorderEnabled = false;
            this.resetButton.ImageDropShadow = false;
            this.resetButton.ImageFocused = null;
            this.resetButton.ImageInactive = null;
            this.resetButton.ImageMouseOver = null;
            this.resetButton.ImageNormal = ((System.Drawing.Image)(resources.GetObject("resetButton.ImageNormal")));
            this.resetButton.ImagePressed = ((System.Drawing.Image)(resources.GetObject("resetButton.ImagePressed")));
            this.resetButton.InnerBorderColor = System.Drawing.Color.LightGray;
            this.resetButton.InnerBorderColor_Focus = System.Drawing.Color.LightBlue;
            this.resetButton.InnerBorderColor_MouseOver = System.Drawing.Color.DeepSkyBlue;
            this.resetButton.Location = new System.Drawing.Point(104, 80);
            this.resetButton.Name = "resetButton";
            this.resetButton.OffsetPressedContent = true;
            this.resetButton.Padding = 0;
            this.resetButton.Size = new System.Drawing.Size(24, 24);
            this.resetButton.StretchImage = false;
            this.resetButton.TabIndex = 68;
            this.resetButton.TextDropShadow = true;
            this.toolTip1.SetToolTip(this.resetButton, "Clear midi delay");
            this.resetButton.Click += new System.EventHandler(this.resetButton_Click);
            // 
            // midiDelay1
            // 
            this.midiDelay1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.midiDelay1.CurrentNote = 0;
            this.midiDelay1.Data = ((Timebase.DelayData)(resources.GetObject("midiDelay1.Data")));
            this.midiDelay1.Location = new System.Drawing.Point(8, 12);
            this.midiDelay1.Name = "midiDelay1";
            this.midiDelay1.Size = new System.Drawing.Size(112, 96);
            this.midiDelay1.TabIndex = 0;
            this.midiDelay1.SendMidiNote += new Timebase.MidiDelayEventHandler(this.midiDelay1_SendMidiNote);
            // 
            // linkCheck
            // 
            this.linkCheck.EditValue = true;
            this.linkCheck.Location = new System.Drawing.Point(137, 448);
            this.linkCheck.Name = "linkCheck";
            this.linkCheck.Properties.Caption = "";
            this.linkCheck.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;
            this.linkCheck.Properties.PictureChecked = ((System.Drawing.Image)(resources.GetObject("linkCheck.Properties.PictureChecked")));
            this.linkCheck.Properties.PictureUnchecked = ((System.Drawing.Image)(resources.GetObject("linkCheck.Properties.PictureUnchecked")));
            this.linkCheck.Size = new System.Drawing.Size(16, 18);
            this.linkCheck.TabIndex = 60;
            this.toolTip1.SetToolTip(this.linkCheck, "When checked Time Value and Duration are linked");
            // 
            // midiHandler
            // 
            this.midiHandler.Data = ((MidiHandler.MidiHandlerData)(resources.GetObject("midiHandler.Data")));
            this.midiHandler.Location = new System.Drawing.Point(152, 272);
            this.midiHandler.Name = "midiHandler";
            this.midiHandler.Size = new System.Drawing.Size(400, 120);
            this.midiHandler.TabIndex = 61;
            // 
            // timer2
            // 
            this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
            // 
            // MainForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(750, 495);
            this.Controls.Add(this.midiHandler);
            this.Controls.Add(this.DurationGroup);
            this.Controls.Add(this.linkCheck);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.programChanges1);
            this.Controls.Add(this.gridDefinitionsCntrl1);
            this.Controls.Add(this.TimeBaseGroup);
            this.Controls.Add(this.xyController1);
            this.Controls.Add(this.trackGroupBox);
            this.Controls.Add(this.playbackGroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Menu = this.mainMenu1;
            this.Name = "MainForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "TheGrid";
            this.trackGroupBox.ResumeLayout(false);
            this.playbackGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.loopCheck.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.led1)).EndInit();
            this.tempoNumericUpDown.EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.timer1)).EndInit();
            this.TimeBaseGroup.ResumeLayout(false);
            this.DurationGroup.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.linkCheck.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Loads a .tgd setup chosen in a dialog. On success the path is added to the recent list.
        /// Any failure in ReadSetup, parse errors included, removes the path from the list and
        /// reports the file as not found.
        /// </summary>
        private void menuLoad_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.DefaultExt = "tgd";
            dialog.Filter = "TheGrid Data (*.tgd)|*.tgd";
            dialog.InitialDirectory = Directory.GetCurrentDirectory();
            dialog.Title = "Load";
            // Existence is not checked by the dialog; a missing file makes ReadSetup fail and
            // shows the not-found message instead.
            dialog.CheckFileExists = false;

            if (DlgBox.ShowDialog(dialog) == DialogResult.OK)
            {
                // The form repaints before the load, so the closed dialog leaves no trace while
                // ReadSetup runs.
                this.Refresh();
                if (ReadSetup(dialog.FileName))
                {
                    mruManager.Add(dialog.FileName);
                }
                else
                {
                    mruManager.Remove(dialog.FileName);
                    MsgBox.Show("File " + dialog.FileName + " not found", "File Not Found", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    
                }
            }


        }
       
        /// <summary>
        /// Saving is not offered; the menu only shows a message box.
        /// </summary>
        private void menuSave_Click(object sender, System.EventArgs e)
        {
            DemoBox dialog = new DemoBox("Save not available");
            DlgBox.ShowDialog(dialog);

        }
        
        private void fileOpenMenuItem_Click(object sender, System.EventArgs e)
        {
            if (DlgBox.ShowDialog(openFileDialog1) == DialogResult.OK)
            {
                OpenMidiFile(openFileDialog1.FileName);
                
            }
        }

        private void fileExitMenuItem_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The dialog starts on the current input device. Only OK applies the choice, which also
        /// writes it to the registry through OpenMidiInput. The dialog is disposed even if opening
        /// the device throws.
        /// </summary>
        private void midiInputDeviceMenuItem_Click(object sender, System.EventArgs e)
        {
            MidiInDeviceDialog dialog = new MidiInDeviceDialog(sequencer1.InputDeviceID);
            try
            {
                if (DlgBox.ShowDialog(dialog) == DialogResult.OK)
                {
                    this.OpenMidiInput(dialog.SelectedDeviceID);
                }
            }
            finally
            {
                dialog.Dispose();
            }
        }

        /// <summary>
        /// Picking an output goes through OpenMidiOutput, which also runs InitMidi so the
        /// sub-controls and TickHandler use the sequencer's sender.
        /// </summary>
        private void midiOutputDeviceMenuItem_Click(object sender, System.EventArgs e)
        {
            MidiOutDeviceDialog dialog = new MidiOutDeviceDialog(sequencer1.OutputDeviceID);

            try
            {
                if (DlgBox.ShowDialog(dialog) == DialogResult.OK)
                {
                    this.OpenMidiOutput(dialog.SelectedDeviceID);
                }
            }
            finally
            {
                dialog.Dispose();
            }
        }

        /// <summary>
        /// The menu check mark is the source of truth: it is flipped first, then copied to the
        /// sequencer.
        /// </summary>
        private void midiMasterEnabledMenuItem_Click(object sender, System.EventArgs e)
        {
            midiMasterEnabledMenuItem.Checked = !midiMasterEnabledMenuItem.Checked;
            sequencer1.MasterEnabled = midiMasterEnabledMenuItem.Checked;
        }

        private void midiSlaveEnabledMenuItem_Click(object sender, System.EventArgs e)
        {
            midiSlaveEnabledMenuItem.Checked = !midiSlaveEnabledMenuItem.Checked;
            sequencer1.SlaveEnabled = midiSlaveEnabledMenuItem.Checked;

        }

        private void helpAboutMenuItem_Click(object sender, System.EventArgs e)
        {
            
            About dialog = new About();
            DlgBox.ShowDialog(dialog);
            dialog.Dispose();

        }
        /// <summary>
        /// Thru needs both devices. When either is missing the check state is left unchanged. The
        /// new state is saved as "True" or "False", which OnLoad reads back with Convert.ToBoolean.
        /// </summary>
        private void menuThru_Click(object sender, System.EventArgs e)
        {
            if (!outputSet)
            {
                MsgBox.Show("You must select a Midi Output first!", "Output not Selected", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (!inputSet)
            {
                MsgBox.Show("You must select a Midi Input first!", "Input not Selected", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            menuThru.Checked = !menuThru.Checked;
            if (menuThru.Checked)
            {
                sequencer1.ThruEnabled();
            }
            else
            {
                sequencer1.ThruDisabled();
            }
            RegistryKey rk = Registry.CurrentUser.CreateSubKey(appRegMidi);
            if (rk != null)
            {
                rk.SetValue("MidiThru", menuThru.Checked.ToString());
                rk.Close();
            }
        }

        private void menuHome_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The browser path comes from getDefaultBrowser. If the registry lookup or the
                // process start throws, the catch reports a missing browser.
                ProcessStartInfo psi = new ProcessStartInfo(this.getDefaultBrowser(), "http://fernwood.example/");
                Process.Start(psi);
            }
            catch
            {
                MsgBox.Show("Web browser not found!  ", "Browser Open Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void menuFeedBack_Click(object sender, System.EventArgs e)
        {
            try
            {
                ProcessStartInfo psi = new ProcessStartInfo(this.getDefaultBrowser(), "http://fernwood.example/cgi-bin/MFEntry?owner=fernwood");
                Process.Start(psi);
            }
            catch
            {
                MsgBox.Show("Web browser not found!  ", "Browser Open Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Opens readme.rtf from the application folder with its associated program; any failure is
        /// reported as a missing file.
        /// </summary>
        private void menuReadme_Click(object sender, System.EventArgs e)
        {
            string path = AppDomain.CurrentDomain.BaseDirectory;
            path += "\\readme.rtf";
            try
            {
                Process.Start(path);
            }
            catch
            {
            	MsgBox.Show("Readme.rtf not found!  ", "File Open Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Called when playback starts, so files, devices and Exit cannot change while the
        /// sequencer runs. EnableMenus undoes it on stop and on end without loop.
        /// </summary>
        private void DisableMenus()
        {
            menuLoad.Enabled = false;
            menuSave.Enabled = false;
            fileOpenMenuItem.Enabled = false;
            fileExitMenuItem.Enabled = false;

            midiInputDeviceMenuItem.Enabled = false;
            midiOutputDeviceMenuItem.Enabled = false;
            midiMasterEnabledMenuItem.Enabled = false;
            midiSlaveEnabledMenuItem.Enabled = false;
            menuThru.Enabled = false;

            mnuFileMRU.Enabled = false;
        }
        private void EnableMenus()
        {
            menuLoad.Enabled = true;
            menuSave.Enabled = true;
            fileOpenMenuItem.Enabled = true;
            fileExitMenuItem.Enabled = true;

            midiInputDeviceMenuItem.Enabled = true;
            midiOutputDeviceMenuItem.Enabled = true;
            midiMasterEnabledMenuItem.Enabled = true;
            midiSlaveEnabledMenuItem.Enabled = true;
            menuThru.Enabled = true;

            mnuFileMRU.Enabled = true;
        }

        /// <summary>
        /// Toggles tool tips on every sub-control, on the form's own ToolTip and on all 16 track
        /// controls together, so they stay in step with the menu check.
        /// </summary>
        private void menuToolTips_Click(object sender, System.EventArgs e)
        {
            menuToolTips.Checked = !menuToolTips.Checked;
            this.gridDefinitionsCntrl1.ToolTip(menuToolTips.Checked);
            this.trackPresets.ToolTip(menuToolTips.Checked);
            this.programChanges1.ToolTip(menuToolTips.Checked);
            this.midiDelay1.ToolTip(menuToolTips.Checked);
            this.durationTimeBase.ToolTip(menuToolTips.Checked);
            this.mainTimeBase.ToolTip(menuToolTips.Checked);
            this.midiHandler.ToolTip(menuToolTips.Checked);
            
            this.toolTip1.Active = menuToolTips.Checked;
            foreach (Tracks.TrackControl tc in this.trackControls)
            {
                tc.ToolTip(menuToolTips.Checked);
            }

        }
        #region MRU File Manager

        /// <summary>
        /// Called by the MRU manager when a recent entry is picked. It follows the same success and
        /// failure path as menuLoad_Click.
        /// </summary>
        public void OpenMRUFile(string fileName)
        {
            if (this.ReadSetup(fileName))
            {
                mruManager.Add(fileName);
            }
            else
            {
                mruManager.Remove(fileName);
                MsgBox.Show("File " + fileName + " not found", "File Not Found", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }

        #endregion

        private void menuHelp_Click(object sender, System.EventArgs e)
        {
            OpenHelpFile();

        }
    
        /// <summary>
        /// Clears mute on all tracks. Setting Mute is expected to raise TrackMuted, which
        /// OnTrackMute passes on to the sequencer.
        /// </summary>
        private void mute_Click(object sender, System.EventArgs e)
        {
            foreach (TrackControl tc in this.trackControls)
            {
                tc.Mute = false;
            }

        }

        private void solo_Click(object sender, System.EventArgs e)
        {
            foreach (TrackControl tc in this.trackControls)
            {
                tc.Solo = false;
            }
        }

        /// <summary>
        /// TrackNumber counts from 1 and sequencer tracks from 0; for example, track control 3
        /// mutes sequencer track 2.
        /// </summary>
        private void OnTrackMute(object sender, System.EventArgs e)
        {
            TrackControl tr = (TrackControl)sender;

            sequencer1.MuteTrack(tr.TrackNumber - 1, tr.Mute);


        }
        private void OnTrackSolo(object sender, System.EventArgs e)
        {
            TrackControl tr = (TrackControl)sender;

            sequencer1.SoloTrack(tr.TrackNumber - 1, tr.Solo);


        }
        /// <summary>
        /// Playback only starts with an output device. The tick counters restart from zero so
        /// quantizing lines up with the song start, and leftover queued and delayed notes are
        /// dropped.
        /// </summary>
        private void startButton_Click(object sender, System.EventArgs e)
        {
            if(outputSet)
            {
                thirtysecondCounter = 0;
                halfCounter = 0;
                this.gridDefinitionsCntrl1.SelectFirstDef();
                this.DisableMenus();
                this.queuedNotes.Clear();
                this.midiDelay1.ClearDelay();
                // A placeholder note (1, 1, 1, 0) is queued into the delay between two ClearDelay
                // calls before the sequencer starts.
                GridNote gn = new GridNote(1,1,1,0);
                this.midiDelay1.QueueNote(gn);
                this.midiDelay1.ClearDelay();
                sequencer1.Start();
            }
            else
            {
                MsgBox.Show("You must select a Midi Output first!", "Output not Selected", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void continueButton_Click(object sender, System.EventArgs e)
        {
            sequencer1.Continue();
        }

        /// <summary>
        /// Stops playback, releases handler notes and re-enables menus. With an output open it then
        /// sends a System Reset, followed by Control Change 123 (All Notes Off) on each of channels
        /// 0–15.
        /// </summary>
        private void stopButton_Click(object sender, System.EventArgs e)
        {
            sequencer1.Stop();
            midiHandler.ClearAll();
            this.EnableMenus();
            if (!outputSet)
            {
                return;
            }
            SysRealtimeMessage m = new SysRealtimeMessage(SysRealtimeType.SystemReset);
            this.sequencer1.MidiSender.Send(m);
            ChannelMessage cm = new ChannelMessage(ChannelCommand.ControlChange);// all notes off
            cm.Data1 = 123;
            for (int i = 0; i < TrackCount; i++)
            {
                cm.MidiChannel = i;
                this.sequencer1.MidiSender.Send(cm);

            }
        }

        private void resetButton_Click(object sender, System.EventArgs e)
        {
            this.midiDelay1.ClearDelay();
        }

        /// <summary>
        /// A tempo in BPM becomes microseconds per quarter note: 120 gives 60000000 / 120 = 500000,
        /// and the box minimum 25 gives 2400000. Clearing updateTempo stops TempoChangedHandler
        /// from writing the value back.
        /// </summary>
        private void tempoNumericUpDown_ValueChanged(object sender, System.EventArgs e)
        {
            if (updateTempo)
            {
                updateTempo = false;
                sequencer1.Tempo = 60000000 / (int)this.tempoNumericUpDown.Value;
                updateTempo = true;
            }
        }

        /// <summary>
        /// Invoke runs UpdateTempo on the form's UI thread; any exception, such as one from a form
        /// without a window handle, is swallowed.
        /// </summary>
        private void TempoChangedHandler(object sender, System.EventArgs e)
        {
            if (updateTempo)
            {
                try
                {
                    this.Invoke(new EventHandler(UpdateTempo));
                }
                catch { }
            }
        }
        private void UpdateTempo(object sender, System.EventArgs e)
        {
            // For example, a sequencer tempo of 200000 gives 300 BPM, which is clamped to 250.
            updateTempo = false;// necessary to keep from ping ponging the event
            // A file's tempo outside the control's range shows as the nearest end of it.
            this.tempoNumericUpDown.Value = Math.Max(this.tempoNumericUpDown.Minimum, Math.Min(this.tempoNumericUpDown.Maximum, 60000000 / sequencer1.Tempo));
            updateTempo = true;
        }

        /// <summary>
        /// Called on every sequencer tick. Each thirty-second note advances the handler and the
        /// delay. Every eighth one flashes the LED for timer1's 100 ms and moves the position bar.
        /// The half-note counter wraps at halfInterval. Queued grid notes then count down one tick
        /// each.
        /// </summary>
        private void TickHandler(object sender, System.EventArgs e)
        {
            thirtysecondCounter++;
            if (thirtysecondCounter >= thirtysecondInterval)
            {
                midiHandler.ThirtySecondTick();
                this.midiDelay1.ThirtySecondTick();
                numberThirtySecondNotes++;
                if (numberThirtySecondNotes >= 8)
                {
                    numberThirtySecondNotes = 0;
                    timer1.Start();
                    led1.Value = 1;
                    cTB.Value = sequencer1.Position;

                }
                thirtysecondCounter = 0;

            }
            halfCounter++;
            if (halfCounter >= halfInterval)
            {
                halfCounter = 0;
            }
            if (this.queuedNotes.Count != 0)
            {
                // Walks backwards so RemoveAt does not shift entries not yet visited.
                for (int i = queuedNotes.Count - 1; i >= 0; i--)
                {
                    GridNote nt = (GridNote)queuedNotes[i];
                    // The test uses the value before the decrement, so a note queued with counter
                    // 2 goes out on the third tick: 2, then 1, then 0 passes.
                    if ((nt.counter)-- <= 0)
                    {
                            // Only NoteOn entries are sent, through sendNote; other commands are
                            // dropped when their count runs out.
                            if (nt.theMidiMsg.Command == ChannelCommand.NoteOn)
                            {
                                sendNote(nt);
                            }
                        queuedNotes.RemoveAt(i);
                        if (GridMouseDown)
                        {
                            gridDefinitionsCntrl1.GetNotes(xyController1.XValue, xyController1.YValue);
                        }
                    }
                    else
                    {
                        // The decremented note is stored back, so the lower counter is what the
                        // next tick reads.
                        queuedNotes[i] = nt;
                    }
                }
            }
        }

        private void cTB_Slide(object sender, System.EventArgs e)
        {
            
            
        }

       
        private void cTB_MouseDown(object sender, MouseEventArgs e)
        {
            
            
        }

        /// <summary>
        /// Seeking happens only on release, to the bar's value. The bar is in the same position
        /// units TickHandler writes and is scaled by OpenMidiFile to the sequence length.
        /// </summary>
        private void cTB_MouseUp(object sender, MouseEventArgs e)
        {
            sequencer1.Position = cTB.Value;
        }
        /// <summary>
        /// Space is skipped because OnKeyDown and OnKeyUp use it for hold. With Ctrl down a letter
        /// arrives as a control code (Ctrl+Q is 17). Adding 96 turns it back into the letter (17 +
        /// 96 = 113, 'q'), so the Ctrl-shifted keys reach the same ProcessKey handlers as plain
        /// letters. Every sub-control sees each key.
        /// </summary>
        private void OnKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (e.KeyChar != ' ')
            {
                char c = e.KeyChar;
                if (delayActive)
                {
                    c += (char)(96);
                }
                mainTimeBase.ProcessKey(c);
                durationTimeBase.ProcessKey(c);
                midiDelay1.ProcessKey(c);
                programChanges1.ProcessKey(c);
                gridDefinitionsCntrl1.ProcessKey(c);
            }
        }
        /// <summary>
        /// KeyPreview is set, so these run before the focused control: Space holds the MIDI
        /// handler, Ctrl sets delayActive, and F1 opens help.
        /// </summary>
        protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Space)
            {
                midiHandler.Hold(true);
            }

            if (e.KeyCode == System.Windows.Forms.Keys.ControlKey)
            {
                this.delayActive = true;
            }

            if (e.KeyCode == System.Windows.Forms.Keys.F1)
            {
                this.OpenHelpFile();
            }
            base.OnKeyDown(e);
        }
        protected override void OnKeyUp(System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Space)
            {
                midiHandler.Hold(false);
            }

            if (e.KeyCode == System.Windows.Forms.Keys.ControlKey)
            {
                this.delayActive = false;
            }

            base.OnKeyUp(e);
        }

        /// <summary>
        /// With the link box checked, a time-value pick selects the same note value for duration;
        /// the handler below does the reverse.
        /// </summary>
        private void mainTimeBase_ValueChanged(object sender, System.EventArgs e)
        {
            if (this.linkCheck.Checked)
            {
                this.durationTimeBase.SelectValue(this.mainTimeBase.CurrentNote);
            }

        }

        private void durationTimeBase_ValueChanged(object sender, System.EventArgs e)
        {
            if (this.linkCheck.Checked)
            {
                this.mainTimeBase.SelectValue(this.durationTimeBase.CurrentNote);
            }

        }

        /// <summary>
        /// Ends the beat flash that TickHandler started and stops the timer until the next beat.
        /// </summary>
        private void timer1_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            this.timer1.Stop();
            this.led1.Value = 0;
        }

        /// <summary>
        /// With Loop checked the sequencer restarts and the menus stay disabled; otherwise playback
        /// ends as it does in stop, apart from the reset messages.
        /// </summary>
        private void sequencer1_EndReached(object sender, System.EventArgs e)
        {
            
            if (this.loopCheck.Checked)
            {
                sequencer1.Start();
                
            }
            else
            {
                this.EnableMenus();
                midiHandler.ClearAll();
            }
        }

        /// <summary>
        /// ControlNumber indexes trackControls directly, so the preset control's 16 slots map to
        /// tracks 1–16.
        /// </summary>
        private void trackPresets_GetValue(object sender, ref PresetEventArgs e)
        {
            e.ControlValue.Mute = trackControls[e.ControlNumber].Mute;
            e.ControlValue.Solo = trackControls[e.ControlNumber].Solo;
        }

        private void trackPresets_SetValue(object sender, PresetEventArgs e)
        {
            trackControls[e.ControlNumber].Mute = e.ControlValue.Mute;
            trackControls[e.ControlNumber].Solo = e.ControlValue.Solo;
        }

        /// <summary>
        /// Sets the repeat flag for TickHandler and asks the grid definitions for notes at the
        /// current X/Y. The definitions answer through GridCntrlNoteEvent.
        /// </summary>
        private void xyController1_GridMouseDown(object sender, System.EventArgs e)
        {
            GridMouseDown = true;
            gridDefinitionsCntrl1.GetNotes(xyController1.XValue, xyController1.YValue);
        }

        private void xyController1_GridMouseUp(object sender, System.EventArgs e)
        {
            GridMouseDown = false;
        }
        /// <summary>
        /// Quantizes a grid note: its counter becomes the ticks TillNext gives for the current
        /// half-note position, and QueueNote then adds it unless an equal pitch is already waiting.
        /// </summary>
        private void gridDefinitionsCntrl1_GridCntrlNoteEvent(object sender, GridDefinitions.GridNoteEventArgs e)
        {
            GridNote gn = e.TheNote;
            gn.counter = this.mainTimeBase.TillNext(halfCounter);
            this.QueueNote(gn);
        }

        /// <summary>
        /// Each mouse-wheel step over the grid goes to AdjustGridDef.
        /// </summary>
        private void xyController1_XYMouseWheel(object sender, XY_Controller.MouseWheelEventArgs e)
        {
            this.gridDefinitionsCntrl1.AdjustGridDef(e.TheValue);
        }

        /// <summary>
        /// Loads any command-line setup before the MRU manager exists, so that load adds nothing to
        /// the recent list. Saved devices and thru are then reapplied from the registry. The grid
        /// note event and the 10-minute timer2 (600000 ms) are hooked up last.
        /// </summary>
        protected override void OnLoad(System.EventArgs e)
        {
            if (inputParameters.Length != 0)
            {
                ReadSetup(inputParameters);
            }

            mruManager = new MRUManager();
            mruManager.Initialize(this, mnuFileMRU, appRegPath);

            mruManager.CurrentDir = Directory.GetCurrentDirectory();
            mruManager.MaxMRULength = 6;
            mruManager.MaxDisplayNameLength = 60;
            // load midi registy settings
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(appRegMidi);
            if (rk != null)
            {
                string rs = (string)rk.GetValue("MidiInput", "");
                if (rs.Length != 0)
                {
                    // Device ids are stored as strings. A saved output id opens through
                    // OpenMidiOutput, which also calls InitMidi.
                    OpenMidiInput(Convert.ToInt16(rs));
                }
                rs = (string)rk.GetValue("MidiOutput", "");
                if (rs.Length != 0)
                {
                    OpenMidiOutput(Convert.ToInt16(rs));
                }
                
                rs = (string)rk.GetValue("MidiThru", "");
                if (rs.Length != 0)
                {
                    menuThru.Checked = Convert.ToBoolean(rs);
                    if (menuThru.Checked)
                    {
                        sequencer1.ThruEnabled();
                    }
                    else
                    {
                        sequencer1.ThruDisabled();
                    }
                }

                rk.Close();
            }
            
            this.gridDefinitionsCntrl1.GridCntrlNoteEvent += new GridCntrlEventHandler(this.gridDefinitionsCntrl1_GridCntrlNoteEvent);
            this.timer2.Interval = 600000;
            this.timer2.Start();
            base.OnLoad(e);
        }

        /// <summary>
        /// When timer2 fires, a demo time-out box is shown and the form closes.
        /// </summary>
        private void timer2_Tick(object sender, EventArgs e)
        {
            DemoBox dialog = new DemoBox("Demo timed out.");
            DlgBox.ShowDialog(dialog);
            this.Close();
        }

        private void OpenHelpFile()
        {
            string path = AppDomain.CurrentDomain.BaseDirectory;
            path += "\\TheGrid.chm";
            try
            {
                Process.Start(path);
            }
            catch
            {
                MsgBox.Show("Help File not found!  ", "File Open Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        
        /// <summary>
        /// Gives the sequencer's sender to the handler, program-change and grid-definition
        /// controls, and applies the thru check. It runs after each output open and after each
        /// setup load.
        /// </summary>
        private void InitMidi()
        {
            midiHandler.initMidi(sequencer1.MidiSender);
            this.programChanges1.initMidi(sequencer1.MidiSender);
            this.gridDefinitionsCntrl1.initMidi(sequencer1.MidiSender);
            if (menuThru.Checked)
            {
                sequencer1.ThruEnabled();
            }
            else
            {
                sequencer1.ThruDisabled();
            }
            try
            {
                // Detaching first, with any exception swallowed, keeps repeat calls from adding a
                // second TickHandler whenever the detach removes the equal delegate.
                sequencer1.DetachFromTickGenerator(new EventHandler(TickHandler));
            }
            catch { }
            finally
            {
                sequencer1.AttachToTickGenerator(new EventHandler(TickHandler));
            }
        }

        /// <summary>
        /// Stops playback and loads the file's sequence. The first tracks, up to 16, are enabled
        /// with their names and cleared mute and solo; the rest are blanked and disabled. The tick
        /// intervals and position bar are then set from the file's division and length. Only
        /// ApplicationException is caught here; other exceptions reach the caller, and in ReadSetup
        /// they turn into a false result.
        /// </summary>
        private void OpenMidiFile(string FileName)
        {

            if (FileName == null)
            {
                return;
            }
            try
            {
                sequencer1.Stop();


            
                // Create a new MidiFileReader object.
                midiFullPath = FileName;
                MidiFileReader reader = new MidiFileReader(FileName);

                for (int i = 0; i < reader.Sequence.Count; i++)
                {
                    if (i < this.trackControls.Length)
                    {
                        trackControls[i].Mute = false;
                        trackControls[i].Solo = false;
                        trackControls[i].Enabled = true;
                        trackControls[i].TrackName = reader.Sequence[i].Name;
                    }
                    else
                    {
                        break;
                    }
                }
                for (int i = reader.Sequence.Count; i < this.trackControls.Length; i++)
                {
                    trackControls[i].Mute = false;
                    trackControls[i].Solo = false;
                    trackControls[i].TrackName = string.Empty;
                    trackControls[i].Enabled = false;
                }
                sequencer1.Sequence = reader.Sequence;
                this.cTB.Maximum = reader.Sequence.Length;
                // SetTimeBase derives ticks per thirty-second note from the division, and the
                // counters restart so the first beat lines up with the file start.
                this.thirtysecondInterval = this.mainTimeBase.SetTimeBase(sequencer1.Sequence.Division);
                this.thirtysecondCounter = 0;
                this.numberThirtySecondNotes = 0;

                // Division is ticks per quarter note, so a division of 96 gives a half note of 192
                // ticks.
                this.halfInterval = sequencer1.Sequence.Division * 2;
                this.halfCounter = 0;

                startButton.Enabled = true;
                stopButton.Enabled = true;
                continueButton.Enabled = true;

                this.fileName.Text = Path.GetFileName(FileName);
            }

            catch (System.ApplicationException ex)
            {
                MsgBox.Show(ex.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }

        /// <summary>
        /// Before sending, the counter is reused as the note length in ticks from the duration
        /// control. With Ctrl held a clone goes into the MIDI delay, so the delay gets its own copy
        /// rather than the object just sent.
        /// </summary>
        private void sendNote(GridNote tn)
        {
            tn.counter = this.durationTimeBase.Duration();
            if (delayActive)
            {
                midiDelay1.QueueNote((GridNote)(tn.Clone()));
            }
            midiHandler.SendToMidi(tn);
        }
        /// <summary>
        /// Adds a note unless one with the same channel and note number (Data1) is already queued.
        /// A repeat is dropped, and the first one keeps its countdown.
        /// </summary>
        public void QueueNote(GridNote theNote)
        {
            bool isNew = true;
            for (int i = queuedNotes.Count - 1; i >= 0; i--)
            {
                GridNote gn = (GridNote)queuedNotes[i];
                if (gn.theMidiMsg.MidiChannel == theNote.theMidiMsg.MidiChannel & gn.theMidiMsg.Data1 == theNote.theMidiMsg.Data1)
                {
                    isNew = false;
                }
                   
            }
            if (isNew)
            {
                queuedNotes.Add(theNote);
            }
        }

        /// <summary>
        /// The controls for tracks 6 and 7 carry swapped field names, so they are assigned
        /// crosswise. This keeps array order matching TrackNumber and screen position. Each control
        /// then gets the mute and solo handlers.
        /// </summary>
        private void AttachTrackControls()
        {
            trackControls[0] = trackControl1;
            trackControls[1] = trackControl2;
            trackControls[2] = trackControl3;
            trackControls[3] = trackControl4;
            trackControls[4] = trackControl5;
            trackControls[5] = trackControl7;
            trackControls[6] = trackControl6;
            trackControls[7] = trackControl8;
            trackControls[8] = trackControl9;
            trackControls[9] = trackControl10;
            trackControls[10] = trackControl11;
            trackControls[11] = trackControl12;
            trackControls[12] = trackControl13;
            trackControls[13] = trackControl14;
            trackControls[14] = trackControl15;
            trackControls[15] = trackControl16;

            foreach (TrackControl tc in this.trackControls)
            {
                tc.TrackMuted += new EventHandler(this.OnTrackMute);
                tc.TrackSoloed += new EventHandler(this.OnTrackSolo);
                tc.AttachEvent();
            }
        }
        /// <summary>
        /// Undoes AttachTrackControls for every control, removing the form handlers and calling
        /// DetachEvent.
        /// </summary>
        private void DetachTrackControls()
        {
            foreach (TrackControl tc in this.trackControls)
            {
                tc.TrackMuted -= new EventHandler(this.OnTrackMute);
                tc.TrackSoloed -= new EventHandler(this.OnTrackSolo);
                tc.DetachEvent();
            }
        }

        
        /// <summary>
        /// Compares the current time with a fixed cut-off; once it has passed, a message is shown
        /// and the form closes.
        /// </summary>
        private void TestDate()
        {
          
            DateTime today = DateTime.Now;
            System.DateTime demoTime = new DateTime(2005, 10, 1);
            if (DateTime.Compare(today, demoTime) > 0)
            {
                MsgBox.Show("The Beta Version has expired!  Please visit the web site for more information.", "Evaluation Time Over", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.Close();
            }
            
        }
        /// <summary>
        /// Reads the command registered for http URLs, lowercases it and strips the quotes. If the
        /// text does not end in "exe", everything after the last ".exe" is cut. For example,
        /// c:\dir\app.exe %1 becomes c:\dir\app.exe. A missing key throws, and the callers' catch
        /// shows the browser error.
        /// </summary>
        private string getDefaultBrowser()
        {
            string browser = string.Empty;
            RegistryKey key = null;
            try
            {
                key = Registry.ClassesRoot.OpenSubKey(@"HTTP\shell\open\command", false);

                //trim off quotes
                browser = key.GetValue(null).ToString().ToLower().Replace("\"", "");
                if (!browser.EndsWith("exe"))
                {
                    //get rid of everything after the ".exe"
                    browser = browser.Substring(0, browser.LastIndexOf(".exe") + 4);
                }
            }
            finally
            {
                if (key != null) key.Close();
            }
            return browser;
        }
        /// <summary>
        /// Deserializes a Storage object, with StorageBinder resolving its types, and applies it in
        /// a fixed order. The MIDI file opens before the track info is applied, because
        /// OpenMidiFile resets names, mute and solo that the saved track info must override.
        /// Devices are reopened, and InitMidi applies the loaded thru flag. Any exception returns
        /// false, which callers report as file not found.
        /// </summary>
        private bool ReadSetup(string filename)
        {
            Storage inFile;
            Stream setupStream = null;
            try
            {
                setupStream = File.Open(filename, FileMode.Open);
                BinaryFormatter binaryRead = new BinaryFormatter();
                binaryRead.Binder = new StorageBinder();
                inFile = (Storage)binaryRead.Deserialize(setupStream);
                this.gridDefinitionsCntrl1.TheDefs = inFile.theDefinitions;
                this.gridDefinitionsCntrl1.RebuildTree();
                this.OpenMidiFile(inFile.midiFileName);
                TrackStorage ts;
                // Exactly 16 saved track entries are read. A shorter list throws, and the load
                // fails.
                for (int i = 0; i < TrackCount; i++)
                {
                    ts = (TrackStorage)inFile.trackInfo[i];
                    this.trackControls[i].TrackName = ts.TrackName;
                    this.trackControls[i].TrackNumber = ts.TrackNumber;
                    this.trackControls[i].Solo = ts.Solo;
                    this.trackControls[i].Mute = ts.Mute;
                    
                }
                this.programChanges1.Data = inFile.theProgramChanges;
                this.trackPresets.Data = inFile.smPresets;
                this.mainTimeBase.Data = inFile.timeValues;
                this.midiDelay1.Data = inFile.delayValues;
                this.durationTimeBase.Data = inFile.durationValues;
                this.OpenMidiInput(inFile.midiInput);
                this.OpenMidiOutput(inFile.midiOutput);
                this.midiHandler.Data = inFile.midiHandlerData;
                this.menuThru.Checked = inFile.midiThru;
                this.linkCheck.Checked = inFile.linkCheck;
                
                InitMidi();
                setupStream.Close();
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                if (setupStream != null) setupStream.Close();
            }
        
        }

        /// <summary>
        /// Notes released by the MIDI delay go straight to the handler without quantizing or
        /// queuing.
        /// </summary>
        private void midiDelay1_SendMidiNote(object sender, Timebase.MidiDelayEventArgs e)
        {
            midiHandler.SendToMidi(e.theNote);
        }

        /// <summary>
        /// A failure opening the device shows an error, and outputSet and the registry entry keep
        /// their earlier values when the device assignment itself throws. On success the id is
        /// saved for OnLoad to reopen next time.
        /// </summary>
        private void OpenMidiOutput(int deviceId)
        {
            try
            {
                sequencer1.OutputDeviceID = deviceId;
                outputSet = true;

                this.InitMidi();
                RegistryKey rk = Registry.CurrentUser.CreateSubKey(appRegMidi);
                if (rk != null)
                {
                    rk.SetValue("MidiOutput", deviceId.ToString());
                    rk.Close();
                }

            }
            catch
            {
                MsgBox.Show("Error Opening MIDI Output device. \n It appears to already be in use.\nPlease select another Midi device", "MIDI Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Unlike the output, opening an input does not call InitMidi; only inputSet and the saved
        /// MidiInput value change.
        /// </summary>
        private void OpenMidiInput(int deviceId)
        {
            try
            {
                sequencer1.InputDeviceID = deviceId;
                inputSet = true;
                RegistryKey rk = Registry.CurrentUser.CreateSubKey(appRegMidi);
                if (rk != null)
                {
                    rk.SetValue("MidiInput", deviceId.ToString());
                    rk.Close();
                }
            }
            catch
            {
                MsgBox.Show("Error Opening MIDI Input device. \n It appears to already be in use.\nPlease select another Midi device", "MIDI Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
