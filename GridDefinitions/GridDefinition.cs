using System;
using System.Collections;
using System.Windows.Forms;
using Multimedia.Midi;


namespace GridDefinitions
{
	/// <summary>
	/// This class defines a grid and its behavior
	/// </summary>
    /// 
    [Serializable()]
	public class GridDefinition : System.ICloneable
	{
		private ArrayList programChanges = new ArrayList() ;
		private ArrayList theNoteList = new ArrayList();
		private GridDefinitionEventHandler noteEvent;
		private char trigger;
        private string myName ;
        private DateTime id;
        private int transpose;
		/// <summary>
		/// Initializes a new grid definition
		/// </summary>
		public GridDefinition()
		{
			// The creation time serves as the identifier that note lists and tree nodes refer back
			// to.
			id = DateTime.Now ;
			trigger = ' ';
			transpose = 0;
			myName = "Grid Definition" ;
		}

        /// <summary>
        /// The copy keeps the transpose value, name and program changes but gets a new Id and a
        /// space trigger; note lists are cloned one by one.
        /// </summary>
        public Object Clone()
        {
            GridDefinition g = new GridDefinition();
            g.transpose = this.transpose;
            g.myName = this.myName;
            // ArrayList.Clone is shallow, so both grids share the same program change objects.
            g.programChanges = (ArrayList)(this.programChanges.Clone()) ;
            g.theNoteList.Clear();
            foreach (NoteList n in this.theNoteList)
            {
                NoteList theList = (NoteList)n.Clone();
                g.theNoteList.Add(theList);
            }
            return g;
        }


        public event GridDefinitionEventHandler GridDefinitionNoteEvent
        {
            add
            {
                noteEvent += value;
            }
            remove
            {
                noteEvent -= value;
            }
        }

        #region properties
        /// <summary>
        /// gets and sets a transposition value in semitones
        /// </summary>
		public int Transpose
		{
			get
			{
				return transpose;
			}
			set
			{
				transpose = value;
			}
		}

        /// <summary>
        /// gets and sets a trigger value
        /// </summary>
		public char Trigger
		{
			get
			{
				return trigger;
			}
			set
			{
				trigger = value;
			}
		}
        /// <summary>
        /// gets and sets the collection of program changes to send out when triggered
        /// </summary>
		public ArrayList ProgramChanges
		{
			get
			{
				return programChanges;
			}
			set
			{
				programChanges = value;
			}
		}
        /// <summary>
        /// gets and sets the collection of note lists in this grid definition
        /// </summary>
        public ArrayList TheNoteList
        {
            get
            {
                return theNoteList;
            }
            set
            {
                theNoteList = value;
            }
        }

        /// <summary>
        /// gets and sets the name of this grid definition
        /// </summary>
        public string MyName
        {
            get
            {
                return myName;
            }
            set
            {
                myName = value;
            }
        }

        /// <summary>
        /// gets and sets the unique identifier
        /// </summary>
        public DateTime Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }
        #endregion
        #region public methods

        /// <summary>
        /// adds a new note list to this grid definition
        /// </summary>
        /// <param name="newList"></param>
        public void AddNoteList(NoteList newList)
        {
            theNoteList.Add(newList);
        }

        /// <summary>
        /// deletes a note list by its unique identifier
        /// </summary>
        /// <param name="theId"></param>
        public void DeleteNoteList(DateTime theId)
        {
            for (int i = 0; i < theNoteList.Count; i++)
            {
                NoteList l = (NoteList)theNoteList[i];
                if (l.Id == theId)
                {
                    theNoteList.RemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// gets a note list by its unique identifier
        /// </summary>
        /// <param name="theId"></param>
        /// <returns></returns>
        public NoteList GetNoteList(DateTime theId)
        {
            for (int i = 0; i < theNoteList.Count; i++)
            {
                NoteList l = (NoteList)theNoteList[i];
                if (l.Id == theId)
                {
                    return l;
                }
            }
            return null;
        }

        /// <summary>
        /// This initializes all the note lists to default settings
        /// </summary>
        public void InitNoteLists()
        {
            // initialize lastIndex for the unique note handling
            foreach (NoteList noteList in theNoteList)
            {
                // -1 never matches a real index, so after this the first note each list yields is
                // never suppressed as a repeat.
                noteList.LastIndex = -1;
            }
        }

        /// <summary>
        /// The workhorse method. This gets all the notes in all the note lists that match an xy condition.
        /// It then fires a note event to the parent
        /// </summary>
        /// <param name="xVal">X value that user click in the grid</param>
        /// <param name="yVal">Y value that user click in the grid</param>
        public void GetNotes(int xVal, int yVal)
        {
            GridNote theNote;
            foreach (NoteList n in theNoteList)
            {
                // Cloning lets transposition change this copy without altering the note stored in
                // the list.
                theNote  = (GridNote) (n.GetNote(xVal, yVal).Clone());
                // NoteOff means the list had no note here; a suppressed repeat comes back as
                // PolyPressure and is still passed on.
                if (theNote.theMidiMsg.Command != ChannelCommand.NoteOff)
                {
                    if (noteEvent != null)
                    {
                        int val = theNote.theMidiMsg.Data1;
                        val += transpose;
                        // Clamped to the MIDI range 0..127, so note 120 with transpose 12 sends
                        // 127.
                        val = Math.Min(val, 127);
                        val = Math.Max(val, 0);
                        theNote.theMidiMsg.Data1 = val;
                        GridNoteEventArgs go = new GridNoteEventArgs(theNote);
                        noteEvent(this, go);
                    }
                }
            }
        }
        #endregion
	}
}
