/*
 * Maps a click position in a grid to one MIDI note from an ordered list: the x coordinate picks
 * the note, the y coordinate inside a configured band sets its velocity, and flags can reverse
 * either mapping or suppress a repeated note. AddNote and the TheNotes setter keep unitsPerNote in
 * step with the list size and GetNote reads it, so notes must arrive through one of them. GetNote
 * reports what happened through the returned note's command: NoteOff for no hit, PolyPressure for
 * a suppressed repeat, NoteOn otherwise. GridNoteEventArgs carries one such note in an event.
 */
using System;
using System.Collections;
using Multimedia.Midi;
namespace GridDefinitions
{
    /// <summary>
    /// This is the class that describes a single GridOrb's behavior
    /// </summary>
    [Serializable()]
    public class NoteList : System.ICloneable
    {
		#region privates

        private DateTime parentId;
        private string myName ;
        private DateTime id;
        private int midiChannel ;
        /// <summary>
        /// The y band [yMin, yMax] accepts clicks and is mapped onto the velocity range [vMin,
        /// vMax]; GetNote treats both band bounds as inclusive.
        /// </summary>
        private int yMin;
        private int yMax;
        private int vMin;
        private int vMax;
        private bool reverseVelocity;
        private bool reverseNotes;
        private bool uniqueNotes;
        /// <summary>
        /// Index of the note last returned by GetNote; it is compared only when uniqueNotes is set.
        /// </summary>
        private int lastIndex ;
		private ArrayList theNotes;
        /// <summary>
        /// Width of x range given to each note: 201 divided by the note count, using integer
        /// division. It is zero until a note is added.
        /// </summary>
        private int unitsPerNote ;
		#endregion
#region public methods
        public NoteList(DateTime parent)
        {
            ParentId = parent;
            myName = "Note List";
            id = DateTime.Now;
            // Defaults give a 0 to 200 y band and the full MIDI velocity range 0 to 127.
            YMin = 0;
            YMax = 200;
            reverseVelocity = false;
            reverseNotes = false;
            uniqueNotes = false;
            midiChannel = 1;
            // -1 never matches a real index, so the first note is never taken for a repeat.
            lastIndex = -1;
            VMin = 0;
            VMax = 127;
            theNotes = new ArrayList();
        }
        /// <summary>
        /// Deletes all notes in this note list
        /// </summary>
        public void DeleteAllNotes()
        {
            // unitsPerNote keeps its old value, but GetNote returns before using it when the list
            // is empty.
            theNotes.Clear();
        }

        /// <summary>
        /// Adds a single note to a list
        /// </summary>
        /// <param name="tn"></param>
        public void AddNote(GridNote tn)
        {
            theNotes.Add(tn);
            // Recomputed on each add: with 4 notes, 201 / 4 = 50, so x 0-49 is note 0, 50-99 note
            // 1, and so on. With more than 201 notes the result is 0.
            unitsPerNote = 201 / theNotes.Count ;
        }

        /// <summary>
        /// The workhorse method. This gets a note based on its position within the control.
        /// </summary>
        /// <param name="xVal">X position of user click</param>
        /// <param name="yVal">Y position of user click</param>
        /// <returns></returns>
        public GridNote GetNote(int xVal, int yVal)
        {
            // Default result is a fresh note marked NoteOff, which GridDefinition.GetNotes skips
            // as no note for this click.
            GridNote theNote = new GridNote(1, 0, 0, 0);
            theNote.theMidiMsg.Command = ChannelCommand.NoteOff ;
            if (theNotes.Count == 0)
                return theNote;
            // Clicks outside the inclusive y band return the NoteOff default.
            if (yVal >= yMin & yVal <= yMax)
            {
                // which note ?
                int index;
                try
                {
                    // A zero unitsPerNote (more than 201 notes) makes this division throw; the
                    // catch turns that into the NoteOff default.
                    index = xVal / unitsPerNote  ;
                }
                catch
                {
                    return theNote;
                }
                // Folds the last few x units onto the final note: with 4 notes, x = 200 gives 200
                // / 50 = 4, clamped to 3.
                index = Math.Min(index, theNotes.Count - 1);
                if (reverseNotes)
                    index = theNotes.Count - 1 - index ;
                if (uniqueNotes)
                {
                    // A repeat of the previous index is flagged PolyPressure and lastIndex stays
                    // unchanged, so the same note stays suppressed until a different one is hit.
                    if (index == lastIndex)
                    {
                        theNote.theMidiMsg.Command = ChannelCommand.PolyPressure ;
                        return theNote;
                    }
                }
                // do the things every note it needs
                lastIndex = index;
                // The stored GridNote itself is returned, not a copy, so the command, channel and
                // velocity written below change the object held in theNotes.
                theNote = (GridNote)theNotes[index];
                theNote.theMidiMsg.Command = ChannelCommand.NoteOn;
                // The property counts channels from 1 while the message counts from 0, so channel
                // 1 becomes 0.
                theNote.theMidiMsg.MidiChannel = MidiChannel - 1;
                // calculate velocity
                if (reverseVelocity == true)
                {
                    // Reversed mapping: yMin gives vMax and yMax gives vMin. With band 0-200,
                    // velocity 0-127 and yVal = 50: |50 - 0 - 200| = 150, 150 / 200 = 0.75, and
                    // Convert.ToInt32(95.25) gives 95.
                    int realVal = Math.Abs(yVal - YMin - (YMax - YMin)) ;
                    float percentage = (float)realVal /(float) (YMax - YMin) ;
                    theNote.theMidiMsg.Data2 = Convert.ToInt32(percentage * (VMax - VMin) ) + VMin;
                }
                else
                {
                    // Forward mapping: yMin gives vMin and yMax gives vMax. With the same ranges
                    // and yVal = 50, 0.25 * 127 = 31.75, which the cast truncates to 31, whereas
                    // the reversed branch rounds.
                    float percentage = (float)(yVal - YMin) / (float)(YMax - YMin) ;
                    float val = (VMax - VMin) * percentage;
                    theNote.theMidiMsg.Data2 = VMin + (int)val ;
                }
                return theNote;
            }
            return theNote;
        }
		#endregion
#region public props
        /// <summary>
        /// GridDefinition.InitNoteLists sets this to -1 so the next note is never treated as a
        /// repeat.
        /// </summary>
        public int LastIndex
        {
            get
            {
                return lastIndex;
            }
            set
            {
                lastIndex = value;
            }
        }
        public bool UniqueNotes
        {
            get
            {
                return uniqueNotes;
            }
            set
            {
                uniqueNotes = value;
            }
        }
        public int MidiChannel
        {
            get
            {
                return midiChannel;
            }
            set
            {
                midiChannel = value;
            }
        }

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

        public DateTime ParentId
        {
            get
            {
                return parentId;
            }
            set
            {
                parentId = value;
            }
        }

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

        public int YMin
        {
            get
            {
                return yMin;
            }
            set
            {
                yMin = value;
            }
        }

        public int YMax
        {
            get
            {
                return yMax;
            }
            set
            {
                yMax = value;
            }
        }
        public int VMin
        {
            get
            {
                return vMin;
            }
            set
            {
                vMin = value;
            }
        }

        public int VMax
        {
            get
            {
                return vMax;
            }
            set
            {
                vMax = value;
            }
        }
        public bool ReverseVelocity
        {
            get
            {
                return reverseVelocity;
            }
            set
            {
                reverseVelocity = value;
            }
        }
        public bool  ReverseNotes
        {
            get
            {
                return reverseNotes;
            }
            set
            {
                reverseNotes = value ;
            }
        }


        public ArrayList TheNotes
        {
            get
            {
                return theNotes;
            }
            set
            {
                theNotes = value;
                // As in AddNote; an empty list is never divided (GetNote returns first).
                if (theNotes.Count != 0)
                    unitsPerNote = 201 / theNotes.Count ;
            }
        }
        #endregion
        #region ICloneable implementation

        public object Clone()
        {
            NoteList newList = new NoteList(parentId);
            // Shallow copy: the clone shares the same GridNote objects, and lastIndex is not
            // copied (the clone starts at -1).
            newList.theNotes = (ArrayList)(this.theNotes.Clone());
            newList.ParentId = ParentId;
            newList.myName = myName;
            // The clone keeps the same Id, so a lookup by Id cannot tell it from the original.
            newList.Id = id;
            newList.midiChannel = midiChannel;
            newList.yMax = yMax;
            newList.yMin = yMin;
            newList.vMax = vMax;
            newList.vMin = vMin;
            newList.unitsPerNote = this.unitsPerNote ;
            newList.reverseNotes = this.reverseNotes;
            newList.reverseVelocity = this.reverseVelocity;
            newList.uniqueNotes = this.uniqueNotes;
            return newList;
        }
        #endregion
    }
	#region gridnoteEventArgs
	[Serializable()]
	public  class GridNoteEventArgs : EventArgs
	{
		/// <summary>
		/// The note is exposed both as this public field and through TheNote; GridDefinition passes
		/// a clone of the list's note here, with its pitch transposed.
		/// </summary>
		public GridNote theNote ;
	
		public  GridNote  TheNote
		{
			get
			{
				return theNote  ;
			}
			set
			{
				theNote = value ;
			}
		}	
		public GridNoteEventArgs(GridNote theNewNote) 
		{
			theNote = theNewNote ;
		}
	}
	#endregion
}
