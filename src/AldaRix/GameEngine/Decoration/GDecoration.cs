using AldaRix.GameEngine.Interface;
using AldaRix.GameEngine.Logic;

namespace AldaRix.GameEngine.Decoration
{
    /// <summary>
    /// An effect shown in the scene or hung on a sprite.
    /// </summary>
    public class GDecoration : GObject
    {
        public int Code;
        public GDecorationTypes DecoType;
        /// <summary>
        /// 1: hangs on its sprite.
        /// </summary>
        public int HangPos;
        /// <summary>
        /// When it ends, in the ticks of Global.GetCorrectLocalTime.
        /// </summary>
        public long LifeTicks;
        /// <summary>
        /// Whether it shows a role's magic rather than a monster's.
        /// </summary>
        public bool IsRoleMagic;
    }
}
