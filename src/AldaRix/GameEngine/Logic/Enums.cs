namespace AldaRix.GameEngine.Logic
{
    public enum GSpriteTypes
    {
        Me = 0,
        Other,
        FakeRole,
        Monster,
        Pet,
        BiaoChe,
        JunQi,
    }

    /// <summary>
    /// Which target face ShowObjectRoleFace set up.
    /// </summary>
    public enum OtherFaceTypes
    {
        None = 0,
        Other,
        Monster,
        BOSS,
        CAIJI,
    }

    public enum CaijiTypes
    {
        ByLife = 0,
    }

    /// <summary>
    /// Cursors; those from GImageCursor up are image cursors that a window must not replace.
    /// </summary>
    public enum GameCursorImages
    {
        Normal = 0,
        BtnHandCursor = 1,
        GImageCursor = 100,
    }

    public enum GQuickKeyTypes
    {
        MainInterface = 0,
    }

    public enum DPIDTypes
    {
        MagicID = 0,
        GoodsID = 1,
    }

    public enum GSpriteZIndex
    {
        GameInterface = 100,
    }

    public enum GDecorationTypes
    {
        Loop = 0,
        AutoRemove,
    }

    public enum MapTypes
    {
        NormalMap = 0,
        Fuben,
    }

    public enum SceneUIClasses
    {
        Normal = 0,
        NewPlayerMap,
        PKKing,
        HuanYingSiYuan,
    }

    public delegate void SpriteNotifyEventHandler(object sender, SpriteNotifyEventArgs e);

    /// <summary>
    /// A sprite that the scene reports to the play screen: chosen by a click, or hurt by AttackerID.
    /// </summary>
    public class SpriteNotifyEventArgs
    {
        public GSpriteTypes SpriteType;
        public int RoleID;
        public int AttackerID;
    }
}
