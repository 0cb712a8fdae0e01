using AldaRix.GameEngine.Logic;

namespace AldaRix.GameEngine.Map
{
    /// <summary>
    /// A map's settings and its grid of cells.
    /// </summary>
    public class GMapData
    {
        public const byte Block = 1;
        public const byte Safe = 2;

        public int MapCode;
        public string MapName;
        public int PicCode;
        public MapTypes MapType;
        public SceneUIClasses SceneUIClass;
        public int MinLevel;
        public int MinZhuanSheng;
        public int MapWidth;
        public int MapHeight;
        public int GridSizeX;
        public int GridSizeY;
        public int PKMode;
        /// <summary>
        /// Each cell: 0 free, Block or Safe.
        /// </summary>
        public byte[,] Obstructions;

        /// <summary>
        /// The cell's value; a cell off the map counts as blocked.
        /// </summary>
        public byte GetGrid(int gridX, int gridY)
        {
            if (gridX < 0 || gridY < 0 || gridX >= Obstructions.GetLength(0) || gridY >= Obstructions.GetLength(1))
            {
                return Block;
            }
            return Obstructions[gridX, gridY];
        }
    }
}
