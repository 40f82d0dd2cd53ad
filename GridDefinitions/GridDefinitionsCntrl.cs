/*
 * A user control that shows grid definitions and their note lists as a two-level tree, and keeps
 * the tree, the backing list theDefs and the selected definition in step. Buttons and context-menu
 * items share DoNew, DoEdit and DoDelete, and the menu also offers Clone. Tree nodes carry
 * DateTime ids, compared by tick count, to find their definition or note list. Selecting a
 * definition moves the note-event subscription onto it, initializes its note lists and sends its
 * program changes to the MIDI output. That output must be supplied through initMidi before editing
 * is allowed. GridNote pairs a MIDI note-on message with a counter.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using BitmapButton;
using CodeProject.Dialog;
using Multimedia.Midi;
using Xceed.Grid;

namespace GridDefinitions
{
	[Serializable] public class GridDefinitionsCntrl : UserControl
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private BitmapButton.BitmapButton addButton;
		private BitmapButton.BitmapButton editButton;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.TreeView treeView1;
		private System.ComponentModel.IContainer components;
		private BitmapButton.BitmapButton deleteButton;
		/// <summary>
		/// The node that New, Edit, Clone, Delete and SetButtons act on; tree clicks, expand,
		/// collapse and selection keep it current.
		/// </summary>
		private MyTreeNode currentNode;
		/// <summary>
		/// Index in theDefs of the definition last found by GetDef; AdjustGridDef steps from it.
		/// </summary>
		private int currentIndex;
		private GridDefinition currentGridDefinition;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem menuNew = new MenuItem("New");
		private System.Windows.Forms.MenuItem menuEdit = new MenuItem("Edit");
		private System.Windows.Forms.MenuItem menuClone = new MenuItem("Clone");
		private System.Windows.Forms.MenuItem menuDelete = new MenuItem("Delete");
		private IMidiSender midiOut;
		/// <summary>
		/// False until initMidi is called; DoEdit refuses to open an editor while it is false.
		/// </summary>
		private bool outputSet;
		private ArrayList theDefs = new ArrayList();
		private GridCntrlEventHandler gridCntrlNoteHandler; // the event
		/// <summary>
		/// Re-raises note events from the selected definition with this control as sender.
		/// </summary>
		public event GridCntrlEventHandler GridCntrlNoteEvent 
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { this.gridCntrlNoteHandler += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { this.gridCntrlNoteHandler -= value; }
		}
		private System.Windows.Forms.ToolTip toolTip1;
		/// <summary>
		/// Replacing the list leaves the tree as it was; RebuildTree redraws the tree from the
		/// list.
		/// </summary>
		public System.Collections.ArrayList TheDefs{ get{return theDefs;}	set{theDefs=value;}}

		public GridDefinitionsCntrl()
		{
			// Must run first: contextMenu1 is created here, and the menu items below are added to
			// it.
			InitializeComponent();
			# region menu
			contextMenu1.MenuItems.Add(menuNew);
			contextMenu1.MenuItems.Add(menuEdit);
			contextMenu1.MenuItems.Add(menuClone);
			contextMenu1.MenuItems.Add(menuDelete);
			menuNew.Click += new System.EventHandler(this.menuNew_Click);
			menuEdit.Click += new System.EventHandler(this.menuEdit_Click);
			menuClone.Click += new System.EventHandler(this.menuClone_Click);
			menuDelete.Click += new System.EventHandler(this.menuDelete_Click);
			# endregion
		}

		private void DoDelete()
		{
			// For a definition node, the matching definition is removed from theDefs by tick-equal
			// id; for a note-list node, only that list is removed from its owner. Afterwards the
			// first root node is selected again.
			switch(currentNode.MyType)
			{
				case (int)NodeTypes.GridDef:
					for(int j =0; j< theDefs.Count;j++)
					{
						GridDefinition b = (GridDefinition) theDefs[j];
						if(b.Id.Ticks == currentNode.Id.Ticks)
						{
							theDefs.RemoveAt(j);
							break;
						}
					}
					treeView1.Nodes.Remove(currentNode);
					break;
				case (int)NodeTypes.NotesDef:
					GridDefinition c = GetDef(currentNode.ParentId);
					c.DeleteNoteList(currentNode.Id);
					currentNode.Remove();
					break;
			}
			SelectFirstDef();
		}

		private void DoNew()
		{
			switch(currentNode.MyType)
			{
				case (int)NodeTypes.GridDef:
					// A new definition always gets one note list straight away, so SetButtons and
					// later lookups find a child to work with.
					System.DateTime id = AddGridDef();
					AddNoteList(id);
					SelectNode(id);
					break;
				case (int)NodeTypes.NotesDef:
					GridDefinition d = GetDef(currentNode.ParentId);
					AddNoteList(d.Id);
					break;
			}
			SetButtons();
		}

		private void DoEdit()
		{
			if (!outputSet)
			{
				MsgBox.Show("You must select a Midi Output first before editing","Output not Selected",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
			switch (currentNode.MyType)
			{
				case (int)NodeTypes.GridDef:
					// ParentId of a definition node is set to its own Id, so this finds the
					// definition itself.
					GridDefinition gdef = GetDef(currentNode.ParentId);
					GridDefinitionEditor es = new GridDefinitionEditor(gdef);
					es.ToolTip(this.toolTip1.Active);
					DlgBox.ShowDialog(es);
					string s = gdef.MyName;
					// A space means no trigger key; otherwise the key is prefixed, e.g. trigger
					// 'a' and name "Drums" give "a - Drums".
					if(gdef.Trigger != ' '){s = gdef.Trigger.ToString() + " - " + s;}
					currentNode.Text = s;
					break;
				case (int)NodeTypes.NotesDef:
					GridDefinition gdef1 = GetDef(currentNode.ParentId);
					NoteList nlist = gdef1.GetNoteList(currentNode.Id);
					NoteListEditor f = new NoteListEditor(nlist);
					f.initMidi(this.midiOut);
					f.ToolTip(this.toolTip1.Active);
					DlgBox.ShowDialog(f);
					currentNode.Text = nlist.MyName;
					break;
			}
		}

		#region handlers

		private void menuNew_Click(object sender, System.EventArgs e)
		{
			DoNew();
		}

		private void menuEdit_Click(object sender, System.EventArgs e)
		{
			DoEdit();
		}

		private void menuClone_Click(object sender, System.EventArgs e)
		{
			int type = currentNode.MyType;
			switch(type)
			{
				case (int)NodeTypes.GridDef:
					// Handlers are removed from every definition before cloning and added back to
					// all of them, including the clone, afterwards.
					DetachEvents();
					GridDefinition gdef = (GridDefinition) GetDef(currentNode.ParentId).Clone();
					System.DateTime aTime = System.DateTime.Now;
					gdef.Id = System.DateTime.Now;
					gdef.MyName = gdef.MyName + " - clone";
					gdef.Trigger = ' ';
					foreach(NoteList nl in gdef.TheNoteList)
					{
						// Busy-waits until the clock moves past the previous id, so consecutive
						// note lists in the clone get distinct ids.
						do
						{
							nl.Id = System.DateTime.Now;
						}while(nl.Id == aTime);

						aTime = nl.Id;
					}
					theDefs.Add(gdef);
					RebuildTree();
					AttachEvents();
					break;
				case (int)NodeTypes.NotesDef:
					MyTreeNode nodeClone = currentNode;
					GridDefinition ownerDef = GetDef(currentNode.ParentId);
					NoteList sourceList = ownerDef.GetNoteList(currentNode.Id);
					NoteList nl2 = (NoteList) sourceList.Clone();
					nl2.Id = DateTime.Now;
					nl2.MyName = nl2.MyName+ " - clone";
					ownerDef.TheNoteList.Add(nl2);
					// Selects the owning definition node so the cloned list's node is added under
					// it.
					SelectNode(ownerDef.Id);
					MyTreeNode ntree = new MyTreeNode(nl2.MyName,(int)NodeTypes.NotesDef, nodeClone.ParentId,nl2.Id);
					treeView1.SelectedNode.Nodes.Add(ntree);
					treeView1.SelectedNode = ntree;
					this.currentNode = ntree;
					SetButtons();
					break;
			}
		}

		private void menuDelete_Click(object sender, System.EventArgs e)
		{
			DoDelete();
		}

		private void addButton_Click(object sender, System.EventArgs e)
		{
			DoNew();
		}

		private void editButton_Click(object sender, System.EventArgs e)
		{
			DoEdit();
		}

		private void deleteButton_Click(object sender, System.EventArgs e)
		{
			DoDelete();
		}

		private void treeView1_AfterCollapse(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			this.currentNode = (MyTreeNode) e.Node;
			treeView1.SelectedNode = e.Node;
			SetButtons();
		}
		private void treeView1_AfterExpand(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			this.currentNode = (MyTreeNode) e.Node;
			treeView1.SelectedNode = e.Node;
			SetButtons();
		}
		# endregion

		protected override void OnLoad(EventArgs e)
		{
			// Starts with one definition holding one note list, shown as the first root node.
			AddNoteList(AddGridDef());
			currentNode = (MyTreeNode) treeView1.Nodes[0];
			treeView1.SelectedNode = currentNode;
			SetButtons();
			currentGridDefinition = GetDef(currentNode.Id);
			outputSet = false;
			base.OnLoad (e);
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
		private void InitializeComponent()
		{ 
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GridDefinitionsCntrl));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.deleteButton = new BitmapButton.BitmapButton();
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.editButton = new BitmapButton.BitmapButton();
			this.addButton = new BitmapButton.BitmapButton();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.deleteButton);
			this.groupBox1.Controls.Add(this.treeView1);
			this.groupBox1.Controls.Add(this.editButton);
			this.groupBox1.Controls.Add(this.addButton);
			this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(280, 168);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Grid Definitions";
			// 
			// deleteButton
			// 
			this.deleteButton.BackColor = System.Drawing.Color.Gainsboro;
			this.deleteButton.BorderColor = System.Drawing.Color.DarkBlue;
			this.deleteButton.Enabled = false;
			this.deleteButton.FocusRectangleEnabled = false;
			this.deleteButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.deleteButton.ForeColor = System.Drawing.Color.DarkBlue;
			this.deleteButton.Image = null;
			this.deleteButton.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.deleteButton.ImageBorderColor = System.Drawing.Color.RoyalBlue;
			this.deleteButton.ImageBorderEnabled = false;
			this.deleteButton.ImageDropShadow = false;
			this.deleteButton.ImageFocused = null;
			this.deleteButton.ImageInactive = ((System.Drawing.Image)(resources.GetObject("deleteButton.ImageInactive")));
			this.deleteButton.ImageMouseOver = null;
			this.deleteButton.ImageNormal = ((System.Drawing.Image)(resources.GetObject("deleteButton.ImageNormal")));
			this.deleteButton.ImagePressed = ((System.Drawing.Image)(resources.GetObject("deleteButton.ImagePressed")));
			this.deleteButton.InnerBorderColor = System.Drawing.Color.LightGray;
			this.deleteButton.InnerBorderColor_Focus = System.Drawing.Color.LightBlue;
			this.deleteButton.InnerBorderColor_MouseOver = System.Drawing.Color.DeepSkyBlue;
			this.deleteButton.Location = new System.Drawing.Point(200, 112);
			this.deleteButton.Name = "deleteButton";
			this.deleteButton.OffsetPressedContent = true;
			this.deleteButton.Padding = 5;
			this.deleteButton.Size = new System.Drawing.Size(72, 40);
			this.deleteButton.StretchImage = false;
			this.deleteButton.TabIndex = 5;
			this.deleteButton.Text = "Del";
			this.deleteButton.TextDropShadow = false;
			this.toolTip1.SetToolTip(this.deleteButton, "Delete current selection");
			this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
			// 
			// treeView1
			// 
			this.treeView1.BackColor = System.Drawing.Color.Azure;
			this.treeView1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.treeView1.ContextMenu = this.contextMenu1;
			this.treeView1.ImageList = this.imageList1;
			this.treeView1.Location = new System.Drawing.Point(4, 16);
			this.treeView1.Name = "treeView1";
			this.treeView1.Size = new System.Drawing.Size(188, 144);
			this.treeView1.TabIndex = 4;
			this.toolTip1.SetToolTip(this.treeView1, "Right click for context menu");
			this.treeView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeView1_MouseDown);
			this.treeView1.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterExpand);
			this.treeView1.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterCollapse);
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// editButton
			// 
			this.editButton.BackColor = System.Drawing.Color.Gainsboro;
			this.editButton.BorderColor = System.Drawing.Color.DarkBlue;
			this.editButton.FocusRectangleEnabled = false;
			this.editButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.editButton.ForeColor = System.Drawing.Color.DarkBlue;
			this.editButton.Image = null;
			this.editButton.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.editButton.ImageBorderColor = System.Drawing.Color.RoyalBlue;
			this.editButton.ImageBorderEnabled = true;
			this.editButton.ImageDropShadow = false;
			this.editButton.ImageFocused = null;
			this.editButton.ImageInactive = ((System.Drawing.Image)(resources.GetObject("editButton.ImageInactive")));
			this.editButton.ImageMouseOver = null;
			this.editButton.ImageNormal = ((System.Drawing.Image)(resources.GetObject("editButton.ImageNormal")));
			this.editButton.ImagePressed = ((System.Drawing.Image)(resources.GetObject("editButton.ImagePressed")));
			this.editButton.InnerBorderColor = System.Drawing.Color.LightGray;
			this.editButton.InnerBorderColor_Focus = System.Drawing.Color.LightBlue;
			this.editButton.InnerBorderColor_MouseOver = System.Drawing.Color.DeepSkyBlue;
			this.editButton.Location = new System.Drawing.Point(200, 68);
			this.editButton.Name = "editButton";
			this.editButton.OffsetPressedContent = true;
			this.editButton.Padding = 5;
			this.editButton.Size = new System.Drawing.Size(72, 40);
			this.editButton.StretchImage = false;
			this.editButton.TabIndex = 2;
			this.editButton.Text = "Edit";
			this.editButton.TextDropShadow = false;
			this.toolTip1.SetToolTip(this.editButton, "Edit current selection");
			this.editButton.Click += new System.EventHandler(this.editButton_Click);
			// 
			// addButton
			// 
			this.addButton.BackColor = System.Drawing.Color.Gainsboro;
			this.addButton.BorderColor = System.Drawing.Color.DarkBlue;
			this.addButton.FocusRectangleEnabled = false;
			this.addButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.addButton.ForeColor = System.Drawing.Color.DarkBlue;
			this.addButton.Image = null;
			this.addButton.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
			this.addButton.ImageBorderColor = System.Drawing.Color.RoyalBlue;
			this.addButton.ImageBorderEnabled = true;
			this.addButton.ImageDropShadow = false;
			this.addButton.ImageFocused = null;
			this.addButton.ImageInactive = ((System.Drawing.Image)(resources.GetObject("addButton.ImageInactive")));
			this.addButton.ImageMouseOver = null;
			this.addButton.ImageNormal = ((System.Drawing.Image)(resources.GetObject("addButton.ImageNormal")));
			this.addButton.ImagePressed = ((System.Drawing.Image)(resources.GetObject("addButton.ImagePressed")));
			this.addButton.InnerBorderColor = System.Drawing.Color.LightGray;
			this.addButton.InnerBorderColor_Focus = System.Drawing.Color.LightBlue;
			this.addButton.InnerBorderColor_MouseOver = System.Drawing.Color.DeepSkyBlue;
			this.addButton.Location = new System.Drawing.Point(200, 24);
			this.addButton.Name = "addButton";
			this.addButton.OffsetPressedContent = true;
			this.addButton.Padding = 5;
			this.addButton.Size = new System.Drawing.Size(72, 40);
			this.addButton.StretchImage = false;
			this.addButton.TabIndex = 1;
			this.addButton.Text = "New";
			this.addButton.TextDropShadow = false;
			this.toolTip1.SetToolTip(this.addButton, "Create new object");
			this.addButton.Click += new System.EventHandler(this.addButton_Click);
			// 
			// GridDefinitionsCntrl
			// 
			this.Controls.Add(this.groupBox1);
			this.Name = "GridDefinitionsCntrl";
			this.Size = new System.Drawing.Size(280, 176);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Sets the MIDI sender used for program changes and handed to the note-list editor, and
		/// enables editing.
		/// </summary>
		public void initMidi(IMidiSender midiSender)
		{
			this.midiOut = midiSender;
			outputSet = true;
		}

		public DateTime AddGridDef()
		{
			GridDefinition gdef = new GridDefinition();
			TheDefs.Add(gdef);
			// Both id fields get the definition's own id, which DoEdit and Clone rely on when they
			// look up the definition through ParentId.
			MyTreeNode groupNode = new MyTreeNode("Grid Definition",(int)NodeTypes.GridDef,gdef.Id,gdef.Id);
			treeView1.Nodes.Add(groupNode);
			currentNode = groupNode;
			return gdef.Id;
		}

		public void RebuildTree()
		{
			// Each definition node is selected while its note lists are added under it, so the
			// tree ends with the last definition selected and current.
			treeView1.Nodes.Clear();
			foreach(GridDefinition gdef in theDefs)
			{
				string s = gdef.MyName;
				if(gdef.Trigger != ' '){s = gdef.Trigger.ToString() + " - " + s;}
				MyTreeNode groupNode = new MyTreeNode(s,(int)NodeTypes.GridDef,gdef.Id,gdef.Id);
				treeView1.Nodes.Add(groupNode);
				currentNode = groupNode;
				treeView1.SelectedNode = groupNode;
				ArrayList nlist = gdef.TheNoteList;
				foreach(NoteList nl in nlist)
				{
					MyTreeNode node = new MyTreeNode(nl.MyName,(int)NodeTypes.NotesDef,gdef.Id,nl.Id);
					treeView1.SelectedNode.Nodes.Add(node);
				}
			}
			SetButtons();
		}

		public void DetachEvents()
		{
			foreach(GridDefinition gdef in theDefs)
			{
				gdef.GridDefinitionNoteEvent -= new GridDefinitionEventHandler(currentGridDefinition_GridDefinitionNoteEvent);
			}
		}
		public void AttachEvents()
		{
			foreach(GridDefinition gdef in theDefs)
			{
				gdef.GridDefinitionNoteEvent += new GridDefinitionEventHandler(currentGridDefinition_GridDefinitionNoteEvent);
			}
		}
		/// <summary>
		/// Negative i steps back, any other value steps forward, stopping at either end. Example:
		/// with 3 definitions and currentIndex 2, a forward step fails 3 &lt; 3 and nothing
		/// changes.
		/// </summary>
		public void AdjustGridDef(int i)
		{
			if(i<0)
			{
				if(currentIndex > 0)
				{
					currentIndex--;
					GridDefinition gdef = (GridDefinition) theDefs[currentIndex];
					SelectNode(gdef.Id);
				}
			}
			else
			{
				if(currentIndex+1 < theDefs.Count)
				{
					currentIndex++;
					GridDefinition gdef = (GridDefinition) theDefs[currentIndex];
					SelectNode(gdef.Id);
				}
			}
		}

		/// <summary>
		/// Selects the first definition whose trigger equals the key; keys with no match do
		/// nothing.
		/// </summary>
		public void ProcessKey(char keyCode)
		{
			foreach(GridDefinition gdef in theDefs)
			{
				if(gdef.Trigger == keyCode)
				{
					SelectNode(gdef.Id);
					break;
				}
			}
		}

		/// <summary>
		/// Returns null when no definition has the id. A match also updates currentIndex as a side
		/// effect.
		/// </summary>
		private GridDefinition GetDef(DateTime target)
		{
			
			for(int i=0;i<theDefs.Count;i++)
			{
				GridDefinition gdef = (GridDefinition) theDefs[i];
				if(gdef.Id.Ticks == target.Ticks)
				{
					currentIndex = i;
					return gdef;
				}
			}	
			return null;
		}

		private void SelectNode(DateTime theId)
		{
			// Only root nodes are searched, so only definition ids match here; note-list ids find
			// nothing.
			foreach(MyTreeNode node in treeView1.Nodes)
			{
				if(node.Id.Ticks == theId.Ticks)
				{
					treeView1.SelectedNode = node;
					if(node.MyType == (int)NodeTypes.GridDef)
					{
						// The first call runs before any definition has been subscribed, and
						// currentGridDefinition may be null then; the empty catch absorbs that
						// case. The handler is removed before adding, from the old definition and
						// from the new one (Clone subscribes every definition), so the event never
						// fires twice for one definition.
						try{currentGridDefinition.GridDefinitionNoteEvent -= new GridDefinitionEventHandler(currentGridDefinition_GridDefinitionNoteEvent);}catch{}
						currentNode = node;
						// The handler is first removed and then added on the new definition, which
						// leaves exactly one subscription even if AttachEvents already subscribed
						// it.
						currentGridDefinition = GetDef(currentNode.Id);
						currentGridDefinition.GridDefinitionNoteEvent -=new GridDefinitionEventHandler(currentGridDefinition_GridDefinitionNoteEvent);
						currentGridDefinition.GridDefinitionNoteEvent +=new GridDefinitionEventHandler(currentGridDefinition_GridDefinitionNoteEvent);
						currentGridDefinition.InitNoteLists();
						SendProgramChanges();
					}
					SetButtons();
					break;
				}
			}
		}

		/// <summary>
		/// The note list is created with the owner's id and added under the owner's node, which
		/// becomes selected and current.
		/// </summary>
		private void AddNoteList(DateTime theId)
		{			
			GridDefinition gdef = GetDef(theId);
			if(gdef !=null)
			{
				NoteList nl = new NoteList(theId);
				gdef.AddNoteList(nl);
				SelectNode(theId);
				MyTreeNode node = new MyTreeNode("Note List",(int)NodeTypes.NotesDef,theId,nl.Id);
				treeView1.SelectedNode.Nodes.Add(node);
				treeView1.SelectedNode = node;
				currentNode = node;
				SetButtons();
			}
		}

		/// <summary>
		/// Forwards a grid position to the selected definition, which reports notes through the
		/// note event.
		/// </summary>
		public void GetNotes(int xVal,int yVal)
		{
			currentGridDefinition.GetNotes(xVal,yVal);
		}

		/// <summary>
		/// Used after a delete so selection and currentNode point at a node that still exists.
		/// </summary>
		public void SelectFirstDef()
		{
			currentNode = (MyTreeNode) treeView1.Nodes[0];
			SelectNode(currentNode.Id);
		}

		/// <summary>
		/// Runs on each definition selection, sending that definition's program change messages to
		/// the output.
		/// </summary>
		private void SendProgramChanges()
		{
			foreach(ChannelMessage msg in currentGridDefinition.ProgramChanges)
			{
				midiOut.Send(msg);
			}
		}

		/// <summary>
		/// Also passed on to the editors that DoEdit opens.
		/// </summary>
		public void ToolTip(bool tv)
		{
			this.toolTip1.Active = tv;
		}

		private void currentGridDefinition_GridDefinitionNoteEvent(object sender, GridNoteEventArgs e)
		{
			// execute if any registered clients
			if (gridCntrlNoteHandler != null) 
			{
				gridCntrlNoteHandler(this, e);
			}
		}

		/// <summary>
		/// Delete is enabled only when the current node has a sibling of its kind, so at least one
		/// definition, and one note list per definition, stays.
		/// </summary>
		private void SetButtons()
		{
			switch(currentNode.MyType)
			{
				case (int)NodeTypes.GridDef:
					if(theDefs.Count>1)
					{
						this.deleteButton.Enabled = true;
                        this.menuDelete.Enabled =true;
					}
					else
					{
						this.deleteButton.Enabled = false;
                        this.menuDelete.Enabled =false;
					}
					break;
				case (int)NodeTypes.NotesDef:
					GridDefinition gdef = GetDef(currentNode.ParentId);
					ArrayList nlist = gdef.TheNoteList;
					if(nlist.Count>1)
					{
						this.deleteButton.Enabled = true;
                        this.menuDelete.Enabled =true;
					}
					else
					{
						this.deleteButton.Enabled = false;
                        this.menuDelete.Enabled =false;
					}
					break;
				default:
					break;
			}
		}

		private void treeView1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try
			{
				// GetNodeAt returns null over empty space; reading MyType then throws, and the
				// catch falls back to the first root node.
				currentNode = (MyTreeNode) treeView1.GetNodeAt(e.X,e.Y);
				if(currentNode.MyType == (int)NodeTypes.GridDef)
				{
					SelectNode(currentNode.Id);
				}
				SetButtons();
			}
			catch
			{
				currentNode = (MyTreeNode) treeView1.Nodes[0];
				treeView1.SelectedNode = currentNode;
				SetButtons();
			}
		}
	}

	/// <summary>
	/// Grid note has a midi note message and a counter (counts number of times this note was put on grid)
	/// </summary>
	[Serializable] public struct GridNote :ICloneable
	{
		public ChannelMessage theMidiMsg;
		public int counter;
		
		public object Clone()
		{
			// The constructor subtracts one from the channel, so one is added back here to keep
			// it: channel 0 passes 1 and is stored as 0 again. The command is copied afterwards
			// because the constructor always sets NoteOn.
			return new GridNote(theMidiMsg.MidiChannel+1,theMidiMsg.Data1,theMidiMsg.Data2,counter){theMidiMsg = {Command=theMidiMsg.Command}};
		}
		public GridNote(int midiChannel, int noteNumber, int velocity, int countValue)
		{
			// midiChannel is one-based and stored zero-based, e.g. channel 10 becomes 9.
			theMidiMsg = new ChannelMessage(ChannelCommand.NoteOn,midiChannel-1,noteNumber,velocity);
			counter = countValue;
		}
	}
}
