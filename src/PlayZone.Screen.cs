using System.Collections.Generic;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Scene;
using AldaRix.GameEngine.SilverLight;
using AldaRix.GameFramework.Logic;
using Server.Data;
using UnityEngine;

/// <summary>
/// The play screen's parts, and what Unity calls on it: Start once, Update every frame.
/// </summary>
public partial class PlayZone : BasePlayZone, ISystemHelpPart
{
    public GScene scene;
    public Canvas Container;
    public Canvas BottomMenu;
    public HintPart GameHintPart;
    public MenuIconBoxContainer GameMenuIconBoxContainer;
    public CtrlBar GameCtrlBar;
    public TopIconBox GameTopIconBox;
    public TaskBoxMini GameTaskBoxMini;
    public GQuickKeyBar MainQuickBar;
    public GRadarMap RadarMap;
    public ExperienceBar LeaderExperience;
    public CaijiBar caijiBar;
    public RoleFace LeaderRoleFace;
    /// <summary>
    /// The target's faces, of which one at most is shown.
    /// </summary>
    public Canvas TargetFaces;
    public RoleFace ObjectRoleFace;
    public RoleFace MonsterFace;
    public BossFace BossFace;
    public GChildWindow dingWeiWindow;
    public DingWeiPart dingWeiPart;

    /// <summary>
    /// When each debug key last acted, by throttle slot.
    /// </summary>
    private float[] lastF12Time = new float[12];
    private bool bRefreshRoleFace;
    private int objectFaceID;
    private GSpriteTypes ObjectFaceType;
    private OtherFaceTypes OtherFaceType = OtherFaceTypes.None;
    private List<GChildWindow> ChildWindowList = new List<GChildWindow>();
    private List<NoTitleWindow> NoTitleWindowList = new List<NoTitleWindow>();
    private List<NoBorderWindow> NoBorderWindowList = new List<NoBorderWindow>();
    private List<GBitmapWindow> BitmapWindowList = new List<GBitmapWindow>();

    /// <summary>
    /// Builds the screen and the scene of the role's map.
    /// </summary>
    public void Start()
    {
        GlobalPlayZone = this;
        Root = this;
        scene = Root.AddNew<GScene>();
        Global.Data.GameScene = scene;
        scene.SpriteSelected = (s, e) => ShowObjectRoleFace(e);
        scene.SpriteInjured = (s, e) => NotifyRoleFace(e.RoleID, e.AttackerID, e.RoleID == Global.Data.RoleID || e.AttackerID == Global.Data.RoleID);
        Container = Root.AddNew<Canvas>();
        BottomMenu = Root.AddNew<Canvas>();
        Canvas.SetTop(BottomMenu, Screen.height - 120);
        GameHintPart = Root.AddNew<HintPart>();
        scene.LoadMap(Global.Data.roleData.MapCode);

        LeaderRoleFace = Root.AddNew<RoleFace>();
        TargetFaces = Root.AddNew<Canvas>();
        ObjectRoleFace = TargetFaces.AddNew<RoleFace>();
        MonsterFace = TargetFaces.AddNew<RoleFace>();
        BossFace = TargetFaces.AddNew<BossFace>();
        SetFaceVisiable(-1);
        caijiBar = Root.AddNew<CaijiBar>();
        caijiBar.Visibility = false;
        LeaderExperience = BottomMenu.AddNew<ExperienceBar>();
        GameCtrlBar = BottomMenu.AddNew<CtrlBar>();
        GameTopIconBox = Root.AddNew<TopIconBox>();
        GameMenuIconBoxContainer = Root.AddNew<MenuIconBoxContainer>();
        GameMenuIconBoxContainer.BuildIcon.MouseLeftButtonUp = (s, e) => ShowBuildMain();
        GameMenuIconBoxContainer.CangBaoIcon.MouseLeftButtonUp = (s, e) => ShowCangBaoMiJing();
        GameMenuIconBoxContainer.ReSetIconPos();
        GameTaskBoxMini = Root.AddNew<TaskBoxMini>();
        if (Global.IsKuaFuHuoDongMapSceneUIClass(Global.GetMapSceneUIClass()))
        {
            GameFubenBoxMini = Root.AddNew<FubenBoxMini>();
        }

        InitMainQuickKeyBar();
        InitRadarMap();
        RefreshLeaderExprienceBar();
        bRefreshRoleFace = true;
    }

    /// <summary>
    /// The debug keys held, Esc, the pointer over the windows and a left click on the scene, then
    /// the leader's face.
    /// </summary>
    public void Update()
    {
        for (KeyCode key = KeyCode.F4; key <= KeyCode.F9; key++)
        {
            if (Input.GetKey(key))
            {
                OnTestKey(key);
            }
        }
        OnCloneKey(KeyCode.F10, 0, AddRole);
        OnCloneKey(KeyCode.F11, 1, AddRoleByConfig);
        OnCloneKey(KeyCode.F12, 2, AddRoleByConfig13);

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (!CancelNPCDialogWindows())
            {
                CloseMostTopChildWindow();
            }
            CloseDingWeiWindow();
        }

        MouseEvent e = new MouseEvent(Input.mousePosition);
        bool inWindow = MouseInAnyChildWindow(e) || MouseInAnyNoTitleWindow(e) || MouseInAnyNoBorderWindow(e) || MouseInAnyBitmapWindow(e);
        if (!inWindow && Input.GetMouseButtonUp(0))
        {
            scene.MouseLeftButtonUp(Input.mousePosition);
        }

        RefreshRoleFace();
    }

    /// <summary>
    /// The server's report of the role's new experience.
    /// </summary>
    public void NotifyRoleExperience(long experience)
    {
        Global.Data.roleData.Experience = experience;
        RefreshLeaderExprienceBar();
    }

    /// <summary>
    /// A preview clone key, at most once a second on its own throttle slot.
    /// </summary>
    private void OnCloneKey(KeyCode keyCode, int slot, System.Action addClones)
    {
        if (Input.GetKey(keyCode) && Time.fixedTime - this.lastF12Time[slot] >= 1f)
        {
            this.lastF12Time[slot] = Time.fixedTime;
            addClones();
        }
    }

    private string GetFormatRoleName(RoleData roleData)
    {
        return Global.FormatRoleName(roleData);
    }

    /// <summary>
    /// Shows or hides the target's faces.
    /// </summary>
    private void SwitchMainUI(bool showTarget)
    {
        TargetFaces.Visibility = showTarget;
    }
}
