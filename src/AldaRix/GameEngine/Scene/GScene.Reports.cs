using System.Collections.Generic;
using System.Linq;
using AldaRix.Drawing;
using AldaRix.GameEngine.Interface;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.SilverLight;
using AldaRix.GameEngine.Sprite;
using Server.Data;
using Server.Tools;
using UnityEngine;

namespace AldaRix.GameEngine.Scene
{
    /// <summary>
    /// The scene of one map: its sprites, and one public member for each report that the engine
    /// or the server makes to it.
    /// </summary>
    public partial class GScene : Canvas
    {
        /// <summary>
        /// The sprite locked as the leader's target.
        /// </summary>
        private GSprite TargetSprite;

        /// <summary>
        /// Told when a click chooses a sprite, and when a sprite is hurt.
        /// </summary>
        public SpriteNotifyEventHandler SpriteSelected;
        public SpriteNotifyEventHandler SpriteInjured;

        /// <summary>
        /// Loads the map and, at the places the server gave, the leader and what stands around it.
        /// </summary>
        public void LoadMap(int mapCode)
        {
            ObjectsManager.Clear();
            CurrentMapData = ConfigSettings.GetMapData(mapCode);
            RoleData roleData = Global.Data.roleData;
            LoadLeader(roleData.PosX, roleData.PosY, roleData.RoleDirection, false);
            foreach (RoleData otherRoleData in Global.Data.OtherRoles.Values)
            {
                LoadRole(otherRoleData, otherRoleData.PosX, otherRoleData.PosY, otherRoleData.RoleDirection, false);
            }
            foreach (FakeRoleData fakeRoleData in Global.Data.FakeRoles.Values)
            {
                RoleDataMini mini = fakeRoleData.MyRoleDataMini;
                LoadSprite(GSpriteTypes.FakeRole, fakeRoleData.FakeRoleID, mini.PosX, mini.PosY, mini.RoleDirection, mini.LifeV, mini.MaxLifeV).Occupation = mini.Occupation;
            }
            foreach (MonsterData monsterData in Global.Data.SystemMonsters.Values)
            {
                LoadSprite(GSpriteTypes.Monster, monsterData.RoleID, monsterData.PosX, monsterData.PosY, 0, monsterData.LifeV, monsterData.MaxLifeV);
            }
            foreach (JunQiData junQiData in Global.Data.JunQis.Values)
            {
                LoadSprite(GSpriteTypes.JunQi, junQiData.JunQiID, junQiData.PosX, junQiData.PosY, 0, junQiData.CurrentLifeV, junQiData.LifeV);
            }
            foreach (BiaoCheData biaoCheData in Global.Data.BiaoChes.Values)
            {
                LoadSprite(GSpriteTypes.BiaoChe, biaoCheData.BiaoCheID, biaoCheData.PosX, biaoCheData.PosY, 0, 0, 0).OwnerRoleID = biaoCheData.OwnerRoleID;
            }
        }

        /// <summary>
        /// Loads the role, in place of any sprite it has already.
        /// </summary>
        public void ToLoadOtherRole(RoleData roleData, int x, int y, int direction, bool reload)
        {
            GSprite sprite = FindSprite(StringUtil.substitute("Role_{0}", roleData.RoleID));
            if (null != sprite)
            {
                Global.RemoveObject(sprite);
            }
            LoadRole(roleData, x, y, direction, reload);
        }

        public void Add(IObject obj)
        {
            ObjectsManager.Add(obj);
        }

        public GSprite FindSprite(string key)
        {
            return ObjectsManager.FindSprite(key) as GSprite;
        }

        /// <summary>
        /// The map root's offset for the leader's position, with the screen as the container.
        /// </summary>
        public Point GetMapPoint()
        {
            return new Point(GetMapPointValue((int)Leader.cx, Screen.width, CurrentMapData.MapWidth),
                GetMapPointValue((int)Leader.cy, Screen.height, CurrentMapData.MapHeight));
        }

        #region 报告
        /// <summary>
        /// A left click at the screen position: a sprite hit is chosen, and locked as the target on
        /// a second click or on a miss within 350 ms; otherwise the leader walks to the ground.
        /// </summary>
        public void MouseLeftButtonUp(Vector3 position)
        {
            long now = Global.GetCorrectLocalTime();
            if (now - LeftButtonClickTicks >= 350)
            {
                MuchClickNum = 0;
            }
            MuchClickNum++;
            LeftButtonClickTicks = now;

            if (HitIObject(position))
            {
                if (null != SelectedSprite)
                {
                    SelectedSprite.ShadowVisible = true;
                    SetLockDeco(LastSelectedSprite, false);
                    SetLockDeco(SelectedSprite, true);
                    NotifySelected(SelectedSprite);
                    if (SelectedSprite == LastSelectedSprite)
                    {
                        LockTarget(SelectedSprite);
                    }
                }
                return;
            }

            GSprite markedSprite = LastSelectedSprite;
            GSprite lastSprite = GetLastSelectedSprite();
            if (null != lastSprite)
            {
                LockTarget(lastSprite);
                return;
            }

            SetLockDeco(markedSprite, false);
            Point p = GetMapCursorPoint(new Point((int)position.x, (int)position.y));
            WalkTo(p);
            ShowMouseLeftButtonUpEffect(p);
        }

        /// <summary>
        /// A sprite hurt by a magic, with the life it has left.
        /// </summary>
        public void NotifyInjured(int injuredRoleID, int attackerRoleID, int magicCode, double life, Quaternion rotation)
        {
            RoleData roleData = null;
            MonsterData monsterData = null;
            FakeRoleData fakeRoleData = null;
            if (injuredRoleID == Global.Data.RoleID)
            {
                Global.Data.roleData.LifeV = (int)life;
            }
            else if (Global.Data.OtherRoles.TryGetValue(injuredRoleID, out roleData))
            {
                roleData.LifeV = (int)life;
            }
            else if (Global.Data.SystemMonsters.TryGetValue(injuredRoleID, out monsterData))
            {
                monsterData.LifeV = life;
            }
            else if (Global.Data.FakeRoles.TryGetValue(injuredRoleID, out fakeRoleData))
            {
                fakeRoleData.MyRoleDataMini.LifeV = (int)life;
            }

            GSprite sprite = FindSpriteByRoleID(injuredRoleID);
            if (null != sprite)
            {
                sprite.VLife = life;
                RefreshSpriteLife(sprite);
                AddHitDecoration(injuredRoleID, magicCode, rotation);
                if (null != SpriteInjured)
                {
                    SpriteInjured(this, new SpriteNotifyEventArgs { SpriteType = sprite.SpriteType, RoleID = injuredRoleID, AttackerID = attackerRoleID });
                }
            }
        }

        /// <summary>
        /// A magic that lands on a map point.
        /// </summary>
        public void NotifyMapMagic(int x, int y, int magicCode)
        {
            AddHitDecoration(x, y, magicCode);
        }

        /// <summary>
        /// A timed magic effect put on a sprite from startTicks for the seconds given (0: the magic's own time).
        /// </summary>
        public void NotifyDelayColor(int roleID, int magicCode, long startTicks, int slotSeconds)
        {
            AddDelayColor(FindSpriteByRoleID(roleID), magicCode, startTicks, slotSeconds);
        }

        /// <summary>
        /// A role's body changed: its sprite is built anew.
        /// </summary>
        public void NotifyChangeBody(int roleID)
        {
            GSprite sprite = FindSpriteByRoleID(roleID);
            if (null != sprite)
            {
                ChangeBodyCode(sprite);
            }
        }
        #endregion

        private GSprite FindSpriteByRoleID(int roleID)
        {
            return roleID == Global.Data.RoleID ? Leader : FindSprite(StringUtil.substitute("Role_{0}", roleID));
        }

        private void NotifySelected(GSprite sprite)
        {
            if (null != SpriteSelected)
            {
                SpriteSelected(this, new SpriteNotifyEventArgs { SpriteType = sprite.SpriteType, RoleID = sprite.RoleID });
            }
        }

        /// <summary>
        /// Locks the sprite as the target; the leader walks to the free cell beside it.
        /// </summary>
        private void LockTarget(GSprite sprite)
        {
            SetLockTargetDeco(TargetSprite, false);
            TargetSprite = sprite;
            SetLockTargetDeco(sprite, true);
            WalkTo(GetAOffsetGridPoint(sprite.Coordinate, Leader.Coordinate, 1));
            NotifySelected(sprite);
        }

        /// <summary>
        /// The path finder is not written: the leader's storyboard is its goal, and it stands there.
        /// </summary>
        private void WalkTo(Point p)
        {
            Global.Data.Storyboards[Leader.Name] = p;
            Leader.cx = p.X;
            Leader.cy = p.Y;
        }

        private void LoadLeader(int x, int y, int direction, bool reload)
        {
            LoadRoleSprite(GSpriteTypes.Me, Global.Data.roleData, x, y, direction);
        }

        private void LoadRole(RoleData roleData, int x, int y, int direction, bool reload)
        {
            LoadRoleSprite(GSpriteTypes.Other, roleData, x, y, direction);
        }

        private void LoadRoleSprite(GSpriteTypes spriteType, RoleData roleData, int x, int y, int direction)
        {
            GSprite sprite = LoadSprite(spriteType, roleData.RoleID, x, y, direction, roleData.LifeV, roleData.MaxLifeV);
            sprite.Occupation = roleData.Occupation;
            sprite.BodyGoods = roleData.GoodsDataList.Where(goodsData => goodsData.Using == 1).Select(goodsData => goodsData.GoodsID).ToList();
        }

        private GSprite LoadSprite(GSpriteTypes spriteType, int roleID, int x, int y, int direction, double life, double maxLife)
        {
            GSprite sprite = U3DUtils.NEW<GSprite>();
            sprite.Name = GSpriteTypes.Me == spriteType ? "Leader" : StringUtil.substitute("Role_{0}", roleID);
            sprite.SpriteType = spriteType;
            sprite.RoleID = roleID;
            sprite.cx = x;
            sprite.cy = y;
            sprite.Direction = direction;
            sprite.VLife = life;
            sprite.VLifeMax = maxLife;
            if (GSpriteTypes.Me == spriteType)
            {
                Leader = sprite;
            }
            Add(sprite);
            sprite.Start();
            RefreshSpriteLife(sprite);
            return sprite;
        }
    }
}
