namespace GWorld
{
    public class GameUIManager
    {
        /// <summary>
        /// What asked for a map change.
        /// </summary>
        public enum EventType
        {
            PICK_MAP = 1,
        }
    }
}
