namespace GooglePlayGames.BasicApi
{

    /// Gravity enumerations, used to position pop-up windows. These enumerations replace
    /// the constants defined at http://developer.android.com/reference/android/view/Gravity.html,
    /// since those constants aren't defined in the MonoTouch binding. We only define the
    /// values that make sense for Play Games.
    public enum Gravity
    {

        ///     Constant for the top edge or side.
        TOP = 48,

        /// <summary>
        ///     Constant for the bottom edge or side.
        /// </summary>
        BOTTOM = 80,

        /// <summary>
        ///     Constant for the left edge or side.
        /// </summary>
        LEFT = 3,

        /// <summary>
        ///     Constant for the right edge or side.
        /// </summary>
        RIGHT = 5,

        /// <summary>
        ///     Constant that denotes horizontal centering.
        /// </summary>
        CENTER_HORIZONTAL = 1
    }
}
