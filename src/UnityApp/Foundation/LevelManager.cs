namespace UnityApp.Foundation
{
    public static class LevelManager
    {
        /// <summary>
        /// The game has one level.
        /// </summary>
        public static int GetSelectedLevelIndex()
        {
            return 0;
        }
    }
}
