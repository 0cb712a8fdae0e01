using AldaRix.GameEngine.Interface;

namespace AldaRix.GameEngine.GoodsPack
{
    /// <summary>
    /// Goods dropped on the map.
    /// </summary>
    public class GGoodsPack : GObject
    {
    }
}
