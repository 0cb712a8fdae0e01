/*
 * Handles the scene's mouse picking and selection, map-scroll clamping, lock and click-marker
 * decorations, life-bar and body refresh, skill decorations and role talk text, all reading the
 * shared Leader and CurrentMapData. HitIObject raycasts a click onto the sprite layer and fills
 * SelectedSprite or SelectedGoodsPack. Whatever was selected before the click moves into
 * LastSelectedSprite, which GetLastSelectedSprite hands back only within a short window; MuchClick
 * reads the same selection fields. For skills, AddHitDecoration first calls AddDelayDeco and skips
 * its own target effect when both resolve to the same decoration code. Every delayed effect takes
 * its length from a comma-separated MagicTime list indexed by skill level.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using AldaRix.Common.CommonData;
using AldaRix.GameEngine.Data;
using AldaRix.GameEngine.Interface;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Sprite;
using AldaRix.GameEngine.Sprite.Avatar;
using AldaRix.GameEngine.SilverLight;
using AldaRix.GameEngine.Map;
using AldaRix.GameEngine.Decoration;
using AldaRix.GameEngine.GoodsPack;
using AldaRix.GameEngine.NPC;
using AldaRix.GameEngine.CG;
using GameClientServerCoreShare.TCP;
using Client.Data.CsvConfig;
using Server.Protocol;
using Server.Data;
using Server.CmdProcesser;
using Server.Tools;
using Ranking.BaseDataInfo;
using Server.Cmd;
using SanGuoShaTongYong;
using SanGuoShaTonyYong.Command;
using tiaoshi.Globle;
using AldaRix.Drawing;
using UnityEngine;


namespace AldaRix.GameEngine.Scene
{
    public partial class GScene
    {
        private GSprite SelectedSprite;
        private GGoodsPack SelectedGoodsPack;
        /// <summary>
        /// Timer reading (U3DUtils.GetTimer) taken when SelectedSprite was last set;
        /// GetLastSelectedSprite measures its 350-tick window from it.
        /// </summary>
        protected int SelectedSpriteTicks;
        private GSprite LastSelectedSprite;
        /// <summary>
        /// Compared against 3 in MuchClick: only a count of 4 or more can report a rapid-click
        /// state.
        /// </summary>
        private int MuchClickNum = 0;

        /// <summary>
        /// Single reused click-marker decoration; ShowMouseLeftButtonUpEffect creates it once and
        /// afterwards only moves and re-shows it.
        /// </summary>
        private GDecoration LeftMouseClickDeco = null;
        //地图数据
        public GMapData CurrentMapData;
        private bool IsInSafeRegion = false;
        /// <summary>
        /// Compared with Global.GetCorrectLocalTime in MuchClick, so it must hold a reading from
        /// that same clock.
        /// </summary>
        private double LeftButtonClickTicks = 0;
        private GSprite Leader;

        private double Direction = 0;

        private int Count = 0;

        public void HideAllOtherRoles()
        {
            // Other players, fake roles, and any pet or BiaoChe not owned by the Leader are
            // hidden; the Leader's own pet and BiaoChe stay visible. Leader must be non-null here.
            List<IObject> objectsList = ObjectsManager.GetObjectsList();
            for (int i = 0; i < objectsList.Count; i++)
            {
                if (objectsList[i] is GSprite)
                {
                    GSprite gsp = objectsList[i] as GSprite;
                    if (gsp.SpriteType == GSpriteTypes.Other || gsp.SpriteType == GSpriteTypes.FakeRole
                        || (gsp.SpriteType == GSpriteTypes.Pet && gsp != Leader.Pet)
                        || (gsp.SpriteType == GSpriteTypes.BiaoChe && gsp != Leader.BiaoChe))
                    {
                        gsp.HideObject();
                    }
                }
            }
        }

        public void ShowAllOtherRoles()
        {
            List<IObject> objectsList = ObjectsManager.GetObjectsList();
            for (int i = 0; i < objectsList.Count; i++)
            {
                if (objectsList[i] is GSprite)
                {
                    GSprite gsp = objectsList[i] as GSprite;
                    if (gsp.SpriteType == GSpriteTypes.Other || gsp.SpriteType == GSpriteTypes.FakeRole
                        || (gsp.SpriteType == GSpriteTypes.Pet && gsp != Leader.Pet)
                        || (gsp.SpriteType == GSpriteTypes.BiaoChe && gsp != Leader.BiaoChe))
                    {
                        // Uses the same filter as HideAllOtherRoles; Start is called before
                        // ShowObject so a sprite hidden earlier resumes before it is shown.
                        gsp.Start();
                        gsp.ShowObject();
                    }
                }
            }
        }

        /// <summary>
        /// 获取最后一次选中的对象
        /// </summary>
        /// <returns></returns>
        protected GSprite GetLastSelectedSprite()
        {
            // The last selection expires 350 timer ticks after SelectedSpriteTicks and is cleared
            // then. While a watch or view sprite is set, null is returned but the stored sprite is
            // kept.
            if (null == this.LastSelectedSprite)
            {
                return null;
            }

            int currentTicks = U3DUtils.GetTimer();
            if (currentTicks - this.SelectedSpriteTicks >= 350)
            {
                this.LastSelectedSprite = null;
                return null;
            }

            if (null != Global.WatchSprite || null != Global.ViewSprite)
            {
                return null;
            }

            return this.LastSelectedSprite;
        }

        /// <summary>
        /// 判断是否点中了对象
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        protected bool HitIObject(Vector3 position)
        {
            #region 处理精灵对象
            // Each call first drops the previous selection and hides its shadow. That sprite
            // becomes LastSelectedSprite, so GetLastSelectedSprite sees the sprite picked before
            // this click.
            if (null != this.SelectedSprite)
            {
                this.SelectedSprite.ShadowVisible = false;
                this.LastSelectedSprite = this.SelectedSprite;
                this.SelectedSprite = null;
            }
            #endregion

            #region 处理物品背包精灵对象
            if (null != this.SelectedGoodsPack)
            {
                this.SelectedGoodsPack = null;
            }
            #endregion

            // Raycast only against the "Sprites" layer. A hit GameObject is mapped back to its
            // owning IObject; a goods pack takes priority, and any other owner is taken via "as
            // GSprite".
            int mask = 1 << LayerMask.NameToLayer("Sprites");
            GameObject hitGameObject = U3DUtils.HitTest(position, mask);
            if (null != hitGameObject)
            {
                IObject obj = U3DUtils.GetGameObjectOwnerObject(hitGameObject);
                if (null != obj)
                {
                    #region 点中物品背包精灵对象
                    if (obj is GGoodsPack)
                    {
                        this.SelectedGoodsPack = obj as GGoodsPack;
                    }
                    #endregion
                    #region 点中精灵对象
                    else
                    {
                        GSprite sp = obj as GSprite;
                        // A click on the Leader leaves nothing selected, so the method returns
                        // false, as it does for a click on empty ground.
                        if (sp != this.Leader) //不允许选择自己
                        {
                            this.SelectedSprite = sp;
                            this.SelectedSpriteTicks = U3DUtils.GetTimer();
                        }
                    }
                    #endregion
                }
            }

            // True when either a sprite or a goods pack was picked by this call.
            return (null != this.SelectedSprite || null != this.SelectedGoodsPack);
        }

        /// <summary>
        /// 取得指定方向上筛选的网格点坐标
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <param name="gridNum"></param>
        /// <returns></returns>
        private Point GetAOffsetGridPoint(Point pt1, Point pt2, int gridNum)
        {
            // A non-positive step count returns pt1 untouched, as does the case where all eight
            // directions end on an obstruction.
            if (gridNum <= 0)
            {
                return pt1;
            }

            GMapData mapData = this.CurrentMapData;
            //取得方位(在哪个方向移动)
            int direction = (int)Global.GetDirectionByAspect(pt2.X, pt2.Y, pt1.X, pt1.Y);
            // Directions are tried from the facing direction up to 7, then wrapping round from 0,
            // so all eight are tested once, starting with the one that points from pt1 to pt2.
            for (int i = direction; i < 8; i++)
            {
                // GetGridList walks gridNum cells from pt1 in direction i; only its last cell is
                // tested against the map's obstructions.
                List<Point> grids = ChuanQiUtils.GetGridList(pt1, i, gridNum, true, null);
                Point goalGrid = grids[grids.Count - 1];
                if (!Global.OnObstructionByGrid(goalGrid, mapData))
                {
                    int x = goalGrid.X;
                    int y = goalGrid.Y;
                    // The cell index is turned into the pixel centre of that cell. Example: with
                    // 32×32 cells, grid (5,3) becomes (5·32+16, 3·32+16) = (176,112).
                    Point realGridCenterPt = new Point(
                        x * mapData.GridSizeX + mapData.GridSizeX / 2,
                        y * mapData.GridSizeY + mapData.GridSizeY / 2
                    );

                    return realGridCenterPt;
                }
            }

            // Second half of the wrap-around: directions 0 up to the starting direction, which was
            // already tried.
            for (int i = 0; i < direction; i++)
            {
                List<Point> grids = ChuanQiUtils.GetGridList(pt1, i, gridNum, true, null);
                Point goalGrid = grids[grids.Count - 1];
                if (!Global.OnObstructionByGrid(goalGrid, mapData))
                {
                    int x = goalGrid.X;
                    int y = goalGrid.Y;
                    Point realGridCenterPt = new Point(
                        x * mapData.GridSizeX + mapData.GridSizeX / 2,
                        y * mapData.GridSizeY + mapData.GridSizeY / 2
                    );

                    return realGridCenterPt;
                }
            }

            return pt1;
        }

        /// <summary>
        /// 取得点(地图根对象的鼠标坐标)
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        private Point GetMapCursorPoint(Point p)
        {
            // Subtracts the map root's current offset to turn a container point into map
            // coordinates.
            Point mapPoint = GetMapPoint();
            return new Point(p.X - mapPoint.X, p.Y - mapPoint.Y);
        }

        /// <summary>
        /// 取得点(地图根对象的地图坐标)
        /// 根据地图大小和容器大小确定地图容器的坐标
        /// </summary>
        /// <param name="value"></param>
        /// <param name="containerSizeValue"></param>
        /// <param name="mapSizeValue"></param>
        /// <returns></returns>
        private int GetMapPointValue(int value, int containerSizeValue, int mapSizeValue)
        {
            // Returns the map root's offset on one axis so that value stays centred while the
            // container never shows past a map edge. Example with container 800 and map 2000:
            // value 300 gives 0 (left edge), value 1000 gives 400−1000 = −600, and value 1800
            // passes 1600 and gives 800−2000 = −1200. A map no larger than the container is pinned
            // at 0.
            if (mapSizeValue <= containerSizeValue)
            {
                return 0;
            }

            if (value - containerSizeValue / 2 <= 0)
            {
                return 0;
            }

            if (value >= mapSizeValue - containerSizeValue / 2)
            {
                return containerSizeValue - mapSizeValue;
            }

            return containerSizeValue / 2 - value;
        }
        /// <summary>
        /// 取得地图上主角坐标点
        /// </summary>
        /// <param name="scale"></param>
        /// <param name="containerSizeValue"></param>
        /// <param name="mapSizeValue"></param>
        /// <returns></returns>
        public int GetLeaderMapPointValueX(double scale, int containerSizeValue, int mapSizeValue)
        {
            // Same clamping as GetMapPointValue, applied to the Leader's x divided by scale. It
            // has no branch for a map smaller than the container. containerSizeValue/2 is integer
            // division.
            double v = Leader.cx / scale;
            if (v - containerSizeValue / 2 <= 0)
            {
                return 0;
            }

            if (v >= mapSizeValue - containerSizeValue / 2)
            {
                return containerSizeValue - mapSizeValue;
            }

            return (int)(containerSizeValue / 2 - v);
        }

        public int GetLeaderMapPointValueY(double scale, int containerSizeValue, int mapSizeValue)
        {
            // Y-axis counterpart of GetLeaderMapPointValueX, using Leader.cy.
            double v = Leader.cy / scale;
            if (v - containerSizeValue / 2 <= 0)
            {
                return 0;
            }

            if (v >= mapSizeValue - containerSizeValue / 2)
            {
                return containerSizeValue - mapSizeValue;
            }

            return (int)(containerSizeValue / 2 - v);
        }

        /// <summary>
        /// 无限点击
        /// </summary>
        /// <returns></returns>
        public bool MuchClick()
        {
            // True only when more than 3 clicks were counted, the last left click was under 350
            // GetCorrectLocalTime units ago, and that click selected neither a sprite nor a goods
            // pack.
            if (this.MuchClickNum <= 3)
            {
                return false;
            }

            long now = Global.GetCorrectLocalTime();

            if (now - this.LeftButtonClickTicks >= 350)
            {
                return false;
            }

            return null == this.SelectedSprite && null == this.SelectedGoodsPack;
        }

        #region 设置鼠标点一下精灵所在的地点的效果
        /// <summary>
        /// 设置锁定特效
        /// </summary>
        /// <param name="sprite"></param>
        /// <param name="locked"></param>
        private void SetLockDeco(GSprite sprite, bool locked)
        {
            if (locked)
            {
                // At most one "lockedDeco" per sprite: the existing child is looked up by name
                // before another is added. The decoration id depends on whether
                // Global.IsOpposition judges the sprite hostile under the map's PK mode.
                if (null != sprite && null == sprite.Root.FindName("lockedDeco"))
                {
                    bool isOppostion = Global.IsOpposition(this.Leader, sprite, false, this.CurrentMapData.PKMode);
                    int decoID = isOppostion ? 31 : 30;

                    GDecoration deco = Global.GetDecoration(decoID, GDecorationTypes.Loop, new Point(0, 0), false);
                    deco.Name = "lockedDeco";

                    sprite.Root.Children.Add(deco);
                }
            }
            else
            {
                if (null != sprite)
                {
                    // Unlocking removes only the child named "lockedDeco"; a null sprite is
                    // ignored in both branches.
                    GDecoration deco = sprite.Root.FindName("lockedDeco") as GDecoration;
                    if (null != deco)
                    {
                        Global.RemoveObject(deco);
                    }
                }
            }
        }

        /// <summary>
        /// 设置目标锁定特效
        /// </summary>
        /// <param name="sprite"></param>
        /// <param name="locked"></param>
        private void SetLockTargetDeco(GSprite sprite, bool locked)
        {
            if (null != sprite)
            {
                if (locked)
                {
                    // The target marker is added only once per sprite, only while the Leader is
                    // outside a safe region, and only for a sprite IsOpposition marks as hostile.
                    // Otherwise a lock request adds nothing.
                    if (null == sprite.Root.FindName("lockTargetDeco")
                        && !this.Leader.IsInSafeRegion && Global.IsOpposition(this.Leader, sprite, false, this.CurrentMapData.PKMode))
                    {
                        GDecoration deco = Global.GetDecoration(305, GDecorationTypes.Loop, new Point(0, 0), false);
                        deco.Name = "lockTargetDeco";

                        sprite.Root.Children.Add(deco);
                    }
                }
                else
                {
                    GDecoration deco = sprite.Root.FindName("lockTargetDeco") as GDecoration;
                    if (null != deco)
                    {
                        Global.RemoveObject(deco);
                    }
                }
            }
        }

        /// <summary>
        /// 显示点击地图效果
        /// </summary>
        private void ShowMouseLeftButtonUpEffect(Point p)
        {
            GMapData mapData = this.CurrentMapData;
            // Snaps the click to the centre of its grid cell. Example: p=(70,40) with 32×32 cells
            // gives cell (2,1) and centre (80,48).
            int gridX = p.X / mapData.GridSizeX;
            int gridY = p.Y / mapData.GridSizeY;

            p = new Point(
                gridX * mapData.GridSizeX + mapData.GridSizeX / 2,
                gridY * mapData.GridSizeY + mapData.GridSizeY / 2
            );

            // The marker is created and added to the scene only on first use; later clicks move
            // the same decoration, and HideMouseLeftButtonUpEffect only hides it.
            if (null == this.LeftMouseClickDeco)
            {
                GDecoration deco = Global.GetDecoration(98, GDecorationTypes.Loop, p);
                this.Add(deco);
                this.LeftMouseClickDeco = deco;
            }
            else
            {
                this.LeftMouseClickDeco.ShowObject();
                this.LeftMouseClickDeco.cx = p.X;
                this.LeftMouseClickDeco.cy = p.Y;
            }
        }

        /// <summary>
        /// 关闭点击地图效果
        /// </summary>
        private void HideMouseLeftButtonUpEffect()
        {
            if (null != this.LeftMouseClickDeco)
            {
                this.LeftMouseClickDeco.HideObject();
            }
        }
        #endregion

        #region 刷新角色动作/形象/血条
        /// <summary>
        /// 刷新精灵生命
        /// </summary>
        /// <param name="sprite"></param>
        private void RefreshSpriteLife(GSprite sprite)
        {
            // Bar width scales with VLife/VLifeMax and is clamped at 0. The division is skipped
            // when VLifeMax is not positive.
            if (sprite.VLifeMax > 0)
            {
                sprite.LifeWidth = Math.Max(0, sprite.VLife / sprite.VLifeMax * sprite.LifeTotalWidth);
            }

            // Only the Leader's own sprite drives the low-life window, and only while VLife lies
            // in 0..VLifeMax. Example: 80 of 1000 is 0.08, at or under 0.1, so the window opens;
            // 200 of 1000 closes it.
            if (sprite.RoleID == this.Leader.RoleID && 0 <= sprite.VLife && sprite.VLife <= sprite.VLifeMax)
            {
                float lifePercent = (float)sprite.VLife / (float)sprite.VLifeMax;
                if (0.1f >= lifePercent && 0f <= lifePercent)
                {
                    PlayZone.GlobalPlayZone.OpenRoleLowLifeWindow();
                }
                else
                {
                    PlayZone.GlobalPlayZone.CloseRoleLowLifeWindow();
                }
            }
        }

        private void ChangeBodyCode(GSprite sprite)
        {
            if (GSpriteTypes.Me == sprite.SpriteType)
            {
                // The Leader's storyboard is removed before the sprite is destroyed and rebuilt.
                Global.RemoveStoryboard(this.Leader.Name);
            }

            if (GSpriteTypes.Me == sprite.SpriteType)
            {
                // Position and direction are read before RemoveObject so the reloaded Leader
                // appears where the old one stood.
                int x = sprite.Coordinate.X;
                int y = sprite.Coordinate.Y;
                int dir = (int)sprite.Direction;

                Global.RemoveObject(sprite);
                this.LoadLeader(x, y, dir, false);
            }
            else if (Global.Data.OtherRoles.ContainsKey(sprite.RoleID))
            { 
                // Other roles are rebuilt from their cached RoleData. A sprite that is not the
                // Leader and has no OtherRoles entry is left unchanged.
                RoleData roleData = Global.Data.OtherRoles[sprite.RoleID];
                int x = sprite.Coordinate.X;
                int y = sprite.Coordinate.Y;
                int dir = (int)sprite.Direction;

                Global.RemoveObject(sprite);
                this.LoadRole(roleData, x, y, dir, true);
            }
        }
        #endregion

        #region 技能（武功）
        /// <summary>
        /// 获取颜色
        /// </summary>
        /// <returns></returns>
        private SolidColorBrush GetSolidColorBrush(string name)
        {
            // Maps four colour-name strings to opaque ARGB brushes. Any other name yields null,
            // which callers still assign to MaskBrush.
            if (name == "灰色")
            {
                return new SolidColorBrush(0xff808080);
            }
            else if (name == "绿色")
            {
                return new SolidColorBrush(0xff008000);
            }
            else if (name == "红色")
            {
                return new SolidColorBrush(0xffff0000);
            }
            else if (name == "蓝色")
            {
                return new SolidColorBrush(0xff0000ff);
            }

            return null;
        }

        /// <summary>
        /// 添加精灵身上的延迟特效
        /// </summary>
        /// <param name="sprite"></param>
        /// <param name="magicCode"></param>
        /// <param name="startTicks"></param>
        /// <param name="slotSeconds"></param>
        private int AddDelayDeco(GSprite sprite, int magicCode, long startTicks, int slotSeconds = 0)
        {
            // Returns the decoration code used, or -1 when nothing applies. Magics flagged
            // DelayDecoToMap are skipped here.
            int r = -1;
            if (magicCode < 0)
                return r;

            MagicInfoVO mi = ConfigMagicInfos.GetMaigcInfoVOByCode(magicCode);
            if (null == mi)
                return r;

            if (mi.DelayDecoToMap > 0)
                return r;

            // A positive slotSeconds overrides the config. Otherwise the MagicTime list is indexed
            // by skill level minus one, clamped to the last entry, or entry 0 when the Leader has
            // no such skill. Example: "3,5,8" at level 2 gives 5 s; at level 5 it clamps to 8.
            int slotTime = slotSeconds;
            if (slotTime <= 0)
            {
                string magicTime = mi.MagicTime;
                if (string.IsNullOrEmpty(magicTime))
                    return r;

                string[] strTimes = magicTime.Split(',');
                if (strTimes.Length <= 0)
                    return r;

                SkillData sd = Global.GetSkillDataByID(magicCode);
                int level = null == sd ? 0 : sd.SkillLevel - 1;
                level = Math.Min(level, strTimes.Length - 1);
                slotTime = Global.SafeConvertToInt32(strTimes[level]);
                if (slotTime <= 0)
                    return r;
            }

            // Seconds are multiplied by 1000 onto startTicks. An effect whose end already lies in
            // the past adds nothing and returns -1.
            long endTicks = startTicks + slotTime * 1000;
            if (Global.GetCorrectLocalTime() >= endTicks)
            {
                return r;
            }

            int code = Global.GetMagicCode(mi, "DelayDecoration", sprite);
            if (code >= 0)
            {
                string decoName = string.Format("DelayDecoration_{0}", code);
                // Removes any same-named delay decoration both from the sprite's children and from
                // ObjectsManager, so a recast replaces the effect instead of stacking it.
                GDecoration deco = sprite.Root.FindName(decoName) as GDecoration;
                if (null != deco)
                {
                    Global.RemoveObject(deco);
                    deco = null;
                }
                deco = ObjectsManager.FindSprite(decoName) as GDecoration;
                if (null != deco)
                {
                    Global.RemoveObject(deco);
                    deco = null;
                }

                Point start = new Point(sprite.CenterX, sprite.CenterY);
                deco = Global.GetDecoration(code, GDecorationTypes.Loop, start, false);
                if (null != deco)
                {
                    deco.LifeTicks = endTicks;
                    deco.Name = decoName;
                    // HangPos 1 attaches the effect to the sprite so it follows it; otherwise it
                    // is placed at the sprite's current position as a separate scene object.
                    if (deco.HangPos == 1)
                    {
                        sprite.Root.Children.Add(deco);
                    }
                    else
                    {
                        deco.cx = sprite.cx;
                        deco.cy = sprite.cy;
                        ObjectsManager.Add(deco);
                    }
                }
                // The code is returned even if GetDecoration produced nothing, so AddHitDecoration
                // will still skip a target effect of the same code.
                r = code;
            }

            // The colour mask is applied even when the magic has no delay decoration code, and
            // expires at the same endTicks.
            string color = mi.MagicColor;
            if (null != color && string.Empty != color)
            {
                SolidColorBrush brush = GetSolidColorBrush(color);
                sprite.MaskTicks = endTicks;
                sprite.MaskBrush = brush;
            }

            return r;
        }

        /// <summary>
        /// 添加场景中的延迟特效
        /// </summary>
        /// <param name="enemyX"></param>
        /// <param name="enemyY"></param>
        /// <param name="magicCode"></param>
        private int AddDelayDeco(int enemyX, int enemyY, int magicCode)
        {
            int r = -1;

            // Acts only when the target point lies within half the map's width and height of the
            // Leader's coordinate; the duration starts from the current time.
            if (Math.Abs(enemyX - this.Leader.Coordinate.X) < this.CurrentMapData.MapWidth / 2
                && Math.Abs(enemyY - this.Leader.Coordinate.Y) < this.CurrentMapData.MapHeight / 2)
            {
                if (magicCode < 0)
                    return r;

                MagicInfoVO mi = ConfigMagicInfos.GetMaigcInfoVOByCode(magicCode);
                if (null == mi)
                    return r;

                if (mi.DelayDecoToMap > 0)
                    return r;

                string magicTime = mi.MagicTime;
                if (string.IsNullOrEmpty(magicTime))
                    return r;

                string[] strTimes = magicTime.Split(',');
                if (strTimes.Length <= 0)
                    return r;

                SkillData sd = Global.GetSkillDataByID(magicCode);
                int level = null == sd ? 0 : sd.SkillLevel - 1;
                level = Math.Min(level, strTimes.Length - 1);
                int slotTime = Global.SafeConvertToInt32(strTimes[level]);
                if (slotTime <= 0)
                    return r;

                long endTicks = Global.GetCorrectLocalTime() + slotTime * 1000;
                int code = Global.GetMagicCode(mi, "DelayDecoration");
                if (code >= 0)
                {
                    Point pt = new Point(enemyX, enemyY);
                    // Each call adds a new scene decoration that expires at endTicks; earlier ones
                    // at the same point are not removed here.
                    GDecoration deco = Global.GetDecoration(code, GDecorationTypes.Loop, pt);
                    if (null != deco)
                    {
                        deco.LifeTicks = endTicks;
                        this.Add(deco);
                    }
                    r = code;
                }
            }

            return r;
        }

        /// <summary>
        /// 添加精灵的延迟颜色
        /// </summary>
        /// <param name="sprite"></param>
        /// <param name="magicCode"></param>
        /// <param name="startTicks"></param>
        /// <param name="slotSeconds"></param>
        private void AddDelayColor(GSprite sprite, int magicCode, long startTicks, int slotSeconds)
        {
            #region color
            // Same duration lookup as AddDelayDeco, but it only sets the sprite's colour mask and
            // adds no decoration.
            if (null == sprite)
            {
                return;
            }

            if (magicCode < 0)
                return;

            MagicInfoVO mi = ConfigMagicInfos.GetMaigcInfoVOByCode(magicCode);
            if (null == mi)
                return;

            int slotTime = slotSeconds;
            if (slotTime <= 0)
            {
                string magicTime = mi.MagicTime;
                if (string.IsNullOrEmpty(magicTime))
                    return;

                string[] strTimes = magicTime.Split(',');
                if (strTimes.Length <= 0)
                    return;

                SkillData sd = Global.GetSkillDataByID(magicCode);
                int level = null == sd ? 0 : sd.SkillLevel - 1;
                level = Math.Min(level, strTimes.Length - 1);
                slotTime = Global.SafeConvertToInt32(strTimes[level]);
                if (slotTime <= 0)
                    return;
            }

            long endTicks = startTicks + slotTime * 1000;
            string color = mi.MagicColor;
            if (null != color && string.Empty != color)
            {
                SolidColorBrush brush = GetSolidColorBrush(color);
                sprite.MaskTicks = endTicks;
                sprite.MaskBrush = brush;
            }
            #endregion
        }

        /// <summary>
        /// 添加被击中特效
        /// </summary>
        /// <param name="enemy"></param>
        /// <param name="magicCode"></param>
        /// <param name="rotation"></param>
        private void AddHitDecoration(int enemy, int magicCode, Quaternion rotation)
        {
            // enemy is a role id; -1 means no target. The Leader's own id maps to Leader, and any
            // other id to the sprite keyed "Role_{id}".
            if (enemy != -1)
            {
                string key = null;
                GSprite sprite = null;
                if (enemy != Global.Data.RoleID)
                {
                    key = StringUtil.substitute("Role_{0}", enemy);
                    sprite = this.FindSprite(key);
                }
                else
                {
                    sprite = this.Leader;
                }
                if (null == sprite)
                {
                    return;
                }

                if (null != sprite)
                {
                    int code = -1;
                    // Defaults to 3 when there is no magic; the value only feeds the (ocupation <=
                    // 3) flag passed to GetDecoration.
                    int ocupation = 3;
                    if (magicCode > 0)
                    {
                        MagicInfoVO mi = ConfigMagicInfos.GetMaigcInfoVOByCode(magicCode);
                        code = Global.GetMagicCode(mi, "TargetDecoration", sprite);
                        ocupation = mi.ToOcuupation;
                    }

                    // The delay effect is placed first so its code can be compared with the target
                    // effect's code below.
                    int decoCode = AddDelayDeco(sprite, magicCode, Global.GetCorrectLocalTime());

                    #region 隐藏本回合时间特效
                    // When the sprite carries the named buffer decoration, the delay decoration
                    // with code 45 is deactivated rather than removed.
                    string bufName = string.Format("BufferDecoration_{0}", Global.GetBufferDecID(101));
                    GDecoration dufDeco = sprite.Root.FindName(bufName) as GDecoration;
                    if (null != dufDeco)
                    {
                        string lastDecoName = string.Format("DelayDecoration_{0}", 45);
                        GDecoration decoration = sprite.Root.FindName(lastDecoName) as GDecoration;
                        if (null != decoration)
                        {
                            decoration.The3DGameObject.SetActive( false );
                        }
                    }
                    #endregion

                    // The target effect is skipped when it shares a code with the delay effect
                    // just added, so that decoration is not shown twice.
                    if (code >= 0 && decoCode != code)
                    {
                        GDecoration deco = Global.GetDecoration(code, GDecorationTypes.Loop, new Point(0, 0), false, null, -1, -1, true, (ocupation <= 3));
                        if (Quaternion.identity != rotation && null != sprite.The3DGameObject)
                        {
                            // The sprite's local yaw is subtracted so the effect, once added to
                            // the sprite, keeps the yaw given in rotation. Example: rotation yaw
                            // 90 on a sprite at yaw 30 sets the effect to 60. An identity rotation
                            // leaves the effect's default orientation.
                            rotation.eulerAngles = new Vector3(
                                rotation.eulerAngles.x, 
                                rotation.eulerAngles.y - sprite.The3DGameObject.transform.localEulerAngles.y, 
                                rotation.eulerAngles.z
                            );
                            deco.The3DGameObject.transform.localRotation = rotation;
                        }

                        sprite.Add(deco);
                    }
                }
            }
        }

        /// <summary>
        /// 添加被击中特效
        /// </summary>
        /// <param name="enemyX"></param>
        /// <param name="enemyY"></param>
        /// <param name="magicCode"></param>
        private void AddHitDecoration(int enemyX, int enemyY, int magicCode)
        {
            // Positional variant: the target effect is AutoRemove and placed at the given point,
            // again skipped when it matches the delay effect's code.
            MagicInfoVO mi = ConfigMagicInfos.GetMaigcInfoVOByCode(magicCode);
            int code = Global.GetMagicCode(mi, "TargetDecoration");

            int delayCode = AddDelayDeco(enemyX, enemyY, magicCode);
            if (code >= 0 && delayCode != code)
            {
                GDecorationTypes gdt = GDecorationTypes.AutoRemove;
                GDecoration deco = Global.GetDecoration(code, gdt, new Point(enemyX, enemyY));
                this.Add(deco);
            }
        }

        /// <summary>
        /// 加入武功
        /// </summary>
        private void AddMagic(int roldID, int currentMagic)
        {
        }
        #endregion

        /// <summary>
        /// 显示角色说话内容
        /// </summary>
        /// <param name="roleID"></param>
        /// <param name="talkText"></param>
        public void ShowRoleTalkText(int roleID, string talkText)
        {
            // The Leader is looked up under "Leader", others under "Role_{id}". TalkDict records
            // when each shown sprite last received text; an empty string clears the bubble.
            string key = string.Empty;
            if (roleID == Global.Data.roleData.RoleID)
            {
                key = "Leader";
            }
            else
            {
                key = StringUtil.substitute("Role_{0}", roleID);
            }

            GSprite sprite = this.FindSprite(key);
            if (null != sprite)
            {
                Global.Data.TalkDict[sprite.RoleID] = Global.GetCorrectLocalTime();
                sprite.VTalk = talkText;
            }
        }

        public void ClearAllRoleTalkText()
        {
            // ShowRoleTalkText writes to TalkDict, so the keys are copied first instead of
            // changing the dictionary while it is being enumerated.
            List<int> list = new List<int>();

            foreach (int k in Global.Data.TalkDict.Keys)
            {
                list.Add(k);
            }

            for (int i = 0; i < list.Count; i++)
            {
                this.ShowRoleTalkText(list[i], string.Empty);
            }
        }
    }
}
