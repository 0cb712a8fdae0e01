/*
 * Manages several modal child windows on the play zone: a countdown window whose default handler
 * calls EnterHuanYing, a cross-server kill-count window, a build main window and a CangBaoMiJing
 * window. Each window is kept as a window and part field pair, and closing a window sets both
 * fields to null so the next Show call builds new objects. Show methods create the window with
 * U3DUtils.NEW, initialise it, attach it to Container or Root.Children, then create and place the
 * part. The class also turns build result codes into hint text, can block a map change, and closes
 * a fixed set of windows before a wizard runs.
 */
using UnityEngine;
using System.Collections.Generic;

using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.SilverLight;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.Logic;

using ClientCommon;
using AldaRix.GameEngine.PlotSys;
using AldaRix.GameEngine.Physics;
using AldaRix.Generated;
using UnityEngine.Serialization;

public partial class PlayZone : BasePlayZone, ISystemHelpPart
{
    public FubenBoxMini GameFubenBoxMini;
    /// <summary>
    /// OnPreChangeMap is static and reads GameFubenBoxMini through this reference, so it must be
    /// assigned before a cross-server activity map check reaches it.
    /// </summary>
    public static PlayZone GlobalPlayZone;

    public GChildWindow KuafuDaojishiWindow;
    public KuafuDaojishiPart _KuafuDaojishiPart;

    /// <summary>
    /// Any open countdown window is closed first, so at most one exists and every call builds a new
    /// window and part with the given texts and handler.
    /// </summary>
    public void ShowDaojishi(string btnOKText = null, string btnCancelText = null, string staticText0 = null, string staticText1 = null, bool IsNeedDaojishi = true,
        DPSelectedItemEventHandler dpSelectItemEventHandler = null)
    {
        if (KuafuDaojishiWindow != null)
        {
            CloseChildWindow(KuafuDaojishiWindow);
            KuafuDaojishiWindow = null;
            _KuafuDaojishiPart = null;
        }

        if (KuafuDaojishiWindow == null && _KuafuDaojishiPart == null)
        {
            KuafuDaojishiWindow = U3DUtils.NEW<GChildWindow>();
            KuafuDaojishiWindow.IsShowModal = true;
            InitChildWindow(KuafuDaojishiWindow, "kuafudaojishi");

            Container.Add(KuafuDaojishiWindow);

            KuafuDaojishiWindow.ModalType = ChildWindowModalType.Translucent;

            _KuafuDaojishiPart = U3DUtils.NEW<KuafuDaojishiPart>();
            

            // The custom texts and IsNeedDaojishi are applied only when all four strings are
            // non-null; if even one is null, none of them is passed and IsNeedDaojishi is ignored.
            if (btnOKText != null && btnCancelText != null && staticText0 != null && staticText1 != null)
                _KuafuDaojishiPart.SetTextInPrefabs(btnOKText, btnCancelText, staticText0, staticText1, IsNeedDaojishi);


            // With no caller handler, a default one is installed: ID 0 enters HuanYing with 0 and
            // closes the window, and ID 1 enters HuanYing with 1 but leaves the window open.
            if (dpSelectItemEventHandler == null)
                _KuafuDaojishiPart.DPSelectedItem = (s, e) =>
                {
                    if (e.ID == 0)
                    {
                        GameInstance.Game.EnterHuanYing(0);
                        // Clearing both fields here keeps CloseDaojishiWindow and the next
                        // ShowDaojishi from acting on a window that is already closed.
                        CloseChildWindow(KuafuDaojishiWindow);
                        KuafuDaojishiWindow = null;
                        _KuafuDaojishiPart = null;
                    }

                    if (e.ID == 1)
					{ 
                        GameInstance.Game.EnterHuanYing(1);
                    }
                };
            else
                _KuafuDaojishiPart.DPSelectedItem = dpSelectItemEventHandler;


            KuafuDaojishiWindow.SetContent(KuafuDaojishiWindow.BodyPresenter, _KuafuDaojishiPart, 0, 0, true);
        }


    }


    /// <summary>
    /// Does nothing when no countdown window is open; otherwise closes it and clears both fields.
    /// </summary>
    public void CloseDaojishiWindow()
    {
        if (KuafuDaojishiWindow != null)
        {
            CloseChildWindow(KuafuDaojishiWindow);
            KuafuDaojishiWindow = null;
            _KuafuDaojishiPart = null;
        }
    }

    public KuafuLianshaPart _KuafuLianshaPart;
    public GChildWindow KuafuLianshaWindow;


    /// <summary>
    /// 显示跨服活动击杀数
    /// </summary>
    public void ShowKuafuLianshaWindow()
    {
        // Uses the same replace-on-show pattern as ShowDaojishi: an existing kill-count window is
        // closed and rebuilt.
        if (KuafuLianshaWindow != null)
        {
            CloseChildWindow(KuafuLianshaWindow);
            KuafuLianshaWindow = null;
            _KuafuLianshaPart = null;
        }
        if (_KuafuLianshaPart == null && KuafuLianshaWindow == null)
        {
            KuafuLianshaWindow = U3DUtils.NEW<GChildWindow>();
            KuafuLianshaWindow.IsShowModal = true;
            InitChildWindow(KuafuLianshaWindow, "kuafuliansha");
            Container.Add(KuafuLianshaWindow);


            // ModalType is None here, while the countdown window uses Translucent.
            KuafuLianshaWindow.ModalType = ChildWindowModalType.None;

            _KuafuLianshaPart = U3DUtils.NEW<KuafuLianshaPart>();
            // Shifts the kill-count part 170 units up inside the window body.
            _KuafuLianshaPart.transform.localPosition = new Vector3(0, 170, 0);

            _KuafuLianshaPart.DPSelectedItem = (s, e) =>
            {

            };
            KuafuLianshaWindow.SetContent(KuafuLianshaWindow.BodyPresenter, _KuafuLianshaPart, 0, 0, false);
        }


    }


    public void CloseKuafuLianshaWindow()
    {
        if (KuafuLianshaWindow != null)
        {
            CloseChildWindow(KuafuLianshaWindow);
            KuafuLianshaWindow = null;
            _KuafuLianshaPart = null;
        }
    }

    protected BuildMainPart buildMain;
    protected GChildWindow BuildMainwindow;
    /// <summary>
    /// When the window already exists, it is reused: it is made visible and the old part's
    /// GameObject is destroyed. Otherwise a new window is created and added to Root.Children. On
    /// both paths a fresh BuildMainPart is created.
    /// </summary>
    private void ShowBuildMain()
    {
        if (null != BuildMainwindow)
        {
            BuildMainwindow.Visibility = true;
            Destroy(buildMain.gameObject);
        }
        else
        {
            BuildMainwindow = U3DUtils.NEW<GChildWindow>();
            if (!BuildMainwindow.Visibility)
                BuildMainwindow.Visibility = true;

            BuildMainwindow.transform.localPosition = new Vector3(0, 0, -104);
            BuildMainwindow.transform.localScale = new Vector3(1, 1, 1);
            BuildMainwindow.Modal = true;
            BuildMainwindow.IsShowModal = true;
            Root.Children.Add(BuildMainwindow);
			
        }
        // Runs on both paths, so the window is re-initialised with the localized title on every
        // call.
        this.InitChildWindow(BuildMainwindow, Global.GetLang("领地"));

        buildMain = U3DUtils.NEW<BuildMainPart>();
        buildMain.transform.localPosition = new Vector3(0, 0, 0);
        // Passing false to SetParent keeps the part's local position, so it sits at the origin of
        // the window body.
        buildMain.transform.SetParent(BuildMainwindow.Body.transform, false);

        // The part's close button routes to CloseBuildMain, which clears both fields.
        buildMain._CloseBtn.MouseLeftButtonUp = (s, e) =>
        {
            CloseBuildMain();
        };

        buildMain._LevelAwardBtn.MouseLeftButtonUp = (e, t) => {
            buildMain.ShowLevelAwardWindow(BuildMainwindow.Body.transform);
        };
    }

    /// <summary>
    /// Assumes BuildMainwindow is non-null; it is reached from the part's close button while the
    /// window is open.
    /// </summary>
    protected void CloseBuildMain()
    {
        BuildMainwindow.Visibility = false;
        CloseChildWindow(BuildMainwindow);
        BuildMainwindow = null;
        buildMain = null;
    }

    public void ZhiXing(int buildId, int buildTaskId)
    {
        if (null != buildMain)
        {
        }
    }

    /// <summary>
    /// Forwards level-award state only while the build window's part exists; otherwise the data is
    /// dropped.
    /// </summary>
    public void UpdataLevAwardState(List<int> datalist)
    {
        if (null != buildMain)
        {
            buildMain.UpDateAwardState(datalist);
        }
    }

    public void GetGoodsSign(List<string> GoodsList)
    {
       
    }

    /// <summary>
    /// Maps a BuildRetType code to a localized hint. A code with no matching case leaves the text
    /// empty. For the diamond shortage case no text is set and a guide window opens instead.
    /// </summary>
    public void Errcode(int Id)
    {
        string HintMainText = string.Empty;
        switch (Id)
        {
            case (int)BuildRetType.mybuildRetType_overExist:
                HintMainText = Global.GetLang("总等级奖励已经领过了");
                break;
            case (int)BuildRetType.mybuildRetType_overLimit:
                HintMainText = Global.GetLang("总等级不够");
                break;
            case (int)BuildRetType.mybuildRetType_buildLimit:
                HintMainText =Global.GetLang("收费建造队列达到上限");
                break;
            case (int)BuildRetType.mybuildRetType_notFind:
                HintMainText = Global.GetLang("未找到已完成任务");
                break;
            case (int)BuildRetType.mybuildRetType_buildQueueError:
                HintMainText = Global.GetLang("建造队列不足");
                break;
            case (int)BuildRetType.mybuildRetType_buildError:
                HintMainText = Global.GetLang("建造中");
                break;
            case (int)BuildRetType.mybuildRetType_jsonError:
                HintMainText = Global.GetLang("配置错误");
                break;
            case (int)BuildRetType.mybuildRetType_paraError:
                HintMainText = Global.GetLang("传来的参数错误");
                break;
            case (int)BuildRetType.mybuildRetType_zuanshi:
                Super.ShowGuideWindow(BaodianGuidePart.GuideType.NeedZuanshi, null);
                break;
            case (int)BuildRetType.mybuildRetType_sqlerror:
                HintMainText = Global.GetLang("数据库出错");
                break;
            case (int)BuildRetType.mybuildRetType_guideClosed:
                HintMainText = Global.GetLang("功能未开放");
                break;
            case (int)BuildRetType.mybuildRetType_noBuildJson:
                HintMainText = Global.GetLang("找不到对应的建筑物");
                break;
            case (int)BuildRetType.mybuildRetType_noBuildTaskJson:
                HintMainText = Global.GetLang("找不到对应的建造任务");
                break;
            case (int)BuildRetType.mybuildRetType_roleDataError:
                HintMainText = Global.GetLang("背包空间不够");
                break;
        }
        Super.HintMainText(Global.GetLang(HintMainText), 10);
    }


    #region 藏宝秘境

    protected CangBaoMiJingPart CangBaoMiJing;
    protected GChildWindow CangBaoMiJingwindow;

    /// <summary>
    /// Set to true whenever the CangBaoMiJing window is closed.
    /// </summary>
    bool m_HaveCloseCangBaoMiJing = false;

    /// <summary>
    /// Follows the same reuse-or-create flow as ShowBuildMain. On first creation the window is also
    /// initialised by Super.InitChildWindow under a fixed name before the titled InitChildWindow
    /// call that runs every time.
    /// </summary>
    private void ShowCangBaoMiJing()
    {
        if (null != CangBaoMiJingwindow)
        {
            CangBaoMiJingwindow.Visibility = true;
            Destroy(CangBaoMiJing.gameObject);
        }
        else
        {
            CangBaoMiJingwindow = U3DUtils.NEW<GChildWindow>();
            if (!CangBaoMiJingwindow.Visibility)
                CangBaoMiJingwindow.Visibility = true;

            CangBaoMiJingwindow.transform.localPosition = new Vector3(0, 0, -104);
            CangBaoMiJingwindow.transform.localScale = new Vector3(1, 1, 1);
            CangBaoMiJingwindow.Modal = true;
            CangBaoMiJingwindow.IsShowModal = true;
            Root.Children.Add(CangBaoMiJingwindow);
			Super.InitChildWindow(CangBaoMiJingwindow, "CangBaoMiJingwindow");

        }
        this.InitChildWindow(CangBaoMiJingwindow, Global.GetLang("藏宝秘境"));

        CangBaoMiJing = U3DUtils.NEW<CangBaoMiJingPart>();
        CangBaoMiJing.transform.localPosition = new Vector3(0, 0, 0);
        CangBaoMiJing.transform.SetParent(CangBaoMiJingwindow.Body.transform, false);

        // The part's Closehandler calls CloseCangBaoMiJing, which sets the closed flag and clears
        // both fields.
        CangBaoMiJing.Closehandler = (s, e) =>
        {
            CloseCangBaoMiJing();
        };
    }

    private void CloseCangBaoMiJing()
    {
        m_HaveCloseCangBaoMiJing = true;
        CangBaoMiJingwindow.Visibility = false;
        CloseChildWindow(CangBaoMiJingwindow);
        CangBaoMiJingwindow = null;
        CangBaoMiJing = null;
    }

    #endregion

    /// <summary>
    /// Returns true to block the map change and false to let it go ahead.
    /// </summary>
    public static bool OnPreChangeMap(int mapCode = -1, int hint = 0)
    {
        //配置转换地图等级配置
        if (mapCode > 0)
        {
            int min_level = 0;
            int min_zhuansheng = 0;
            Global.GetMapMinLevelAndZhuanSheng(mapCode, out min_level, out min_zhuansheng);
            // Level is compared as ChangeLifeCount times 400 plus Level. For example, rebirth 1 at
            // level 50 gives 450, which meets a map needing rebirth 0 and level 400 (400). Rebirth
            // 0 at level 399 gives 399 and is blocked. A mapCode of 0 or less skips this check.
            if (Global.Data.roleData.ChangeLifeCount * 400 + Global.Data.roleData.Level < min_zhuansheng * 400 + min_level)
            {
                Super.HintMainText(Global.GetLang("等级不足，无法传送！"), 10);
                return true;
            }
        }

        // On a cross-server activity map, any hint other than PICK_MAP is blocked when the mini
        // box exists: the network-waiting indicator is hidden and the box shows its message
        // instead.
        if (Global.IsKuaFuHuoDongMapSceneUIClass(Global.GetMapSceneUIClass()))

        {
            if (hint != (int) GWorld.GameUIManager.EventType.PICK_MAP)
            {
                if (GlobalPlayZone.GameFubenBoxMini != null)
                {
                    Super.HideNetWaiting();
                    GlobalPlayZone.GameFubenBoxMini.ShowMessageText();

                    return true;
                }
            }
        }
  
     return false;
    }

    /// <summary>
    /// Ignores id and always returns a default Bounds.
    /// </summary>
    public Bounds GetBounds(int id)
    {
        return new Bounds();
    }


    /// <summary>
    /// Closes NPC, stall, bag, role, settings and both named message-box windows before a wizard
    /// step runs.
    /// </summary>
    public void PreWizardExec()
    {
        CloseNPCDialogWindow();
        this.CloseNPCDoingTaskWindow();
        this.CloseNPCSaleWindow();
        this.ClosePortableBagWindow();
        this.CloseOtherStall();
        this.CloseStallLog();
        this.CloseWuPinShangJiaWindow();
        this.CloseStallOutLineSet();
        this.CloseGamePayerRoleWindow();
        this.CloseSystemSetting();
        Super.CloseChildWindow(Children, "messageBoxWindow");
        Super.CloseChildWindow(Children, "MessageBoxExWindow");
    }

    /// <summary>
    /// 处理主动帮助
    /// </summary>
    protected void ProcessActiveHelp(long ticks)
    {
        
    }
    


}
