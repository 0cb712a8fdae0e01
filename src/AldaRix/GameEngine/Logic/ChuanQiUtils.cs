using System.Collections.Generic;
using AldaRix.Drawing;
using AldaRix.GameEngine.Map;

namespace AldaRix.GameEngine.Logic
{
    public static class ChuanQiUtils
    {
        /// <summary>
        /// One cell step for each of the eight directions, 0 up and then clockwise.
        /// </summary>
        private static readonly int[] StepX = { 0, 1, 1, 1, 0, -1, -1, -1 };
        private static readonly int[] StepY = { -1, -1, 0, 1, 1, 1, 0, -1 };

        /// <summary>
        /// The cells from the one holding the map point pos, gridNum steps in the direction; the
        /// start cell itself unless skipStart. mapData null means the current map.
        /// </summary>
        public static List<Point> GetGridList(Point pos, int direction, int gridNum, bool skipStart, GMapData mapData)
        {
            if (null == mapData)
            {
                mapData = Global.Data.GameScene.CurrentMapData;
            }

            int x = pos.X / mapData.GridSizeX;
            int y = pos.Y / mapData.GridSizeY;
            List<Point> grids = new List<Point>();
            for (int i = skipStart ? 1 : 0; i <= gridNum; i++)
            {
                grids.Add(new Point(x + StepX[direction] * i, y + StepY[direction] * i));
            }
            return grids;
        }
    }
}
