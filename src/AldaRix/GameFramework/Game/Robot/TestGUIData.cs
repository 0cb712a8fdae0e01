namespace AldaRix.GameFramework.Game.Robot
{
    /// <summary>
    /// The debug keys' state: how often F5 raised the attributes, and the attack values before it.
    /// </summary>
    public static class TestGUIData
    {
        public static int AddAttribCount;
        public static long[] RealAttrib = new long[3];
    }
}
