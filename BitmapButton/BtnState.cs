namespace BitmapButton
{
    /// <summary>
    /// Represents the four main states of the control.
    /// </summary>
    public enum BtnState
    {

        /// <summary>
        /// Represents the inactive state.
        /// </summary>
        Inactive,

        /// <summary>
        /// Represents the normal state.
        /// </summary>
        Normal,

        /// <summary>
        /// Represents the mouse over state.
        /// </summary>
        MouseOver,

        /// <summary>
        /// Represents the pushed state.
        /// </summary>
        Pushed,
    }
}
