/*
 * Declares two note-event delegate signatures and a node-type enumeration.
 */
namespace GridDefinitions
{
  public delegate void GridCntrlEventHandler(object sender, GridNoteEventArgs e);
  public delegate void GridDefinitionEventHandler(object sender, GridNoteEventArgs e);
  enum NodeTypes
  {  
    Root	   = 0,
    /// <summary>
    /// Implicitly 1; NotesDef follows as 2.
    /// </summary>
    GridDef,
    NotesDef,
  }
}
