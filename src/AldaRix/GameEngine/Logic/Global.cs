using System;
using System.Collections.Generic;
using AldaRix.Drawing;
using AldaRix.GameEngine.Decoration;
using AldaRix.GameEngine.Interface;
using AldaRix.GameEngine.Map;
using AldaRix.GameEngine.Scene;
using AldaRix.GameEngine.SilverLight;
using AldaRix.GameEngine.Sprite;
using Server.Data;
using Server.Tools;

namespace AldaRix.GameEngine.Logic
{
    public static class Global
    {
        public static GData Data = new GData();

        /// <summary>
        /// The sprite being watched or viewed instead of the leader's own target, if any.
        /// </summary>
        public static GSprite WatchSprite;
        public static GSprite ViewSprite;

        /// <summary>
        /// The text in the current language; the game's own language is the keys'.
        /// </summary>
        public static string GetLang(string text)
        {
            return text;
        }

        public static int GetMyTimer()
        {
            return U3DUtils.GetTimer();
        }

        /// <summary>
        /// Local time in milliseconds, on the same clock as the ticks the server reports.
        /// </summary>
        public static long GetCorrectLocalTime()
        {
            return U3DUtils.GetTimer();
        }

        public static int SafeConvertToInt32(string str)
        {
            int result = 0;
            int.TryParse(str, out result);
            return result;
        }

        /// <summary>
        /// Removes every occurrence of the item.
        /// </summary>
        public static void ArrayRemove<T>(List<T> list, T item)
        {
            list.RemoveAll(t => Equals(t, item));
        }

        public static string GetSystemParamByName(string name)
        {
            string value = string.Empty;
            ConfigSettings.SystemParams.TryGetValue(name, out value);
            return value;
        }

        #region 地图
        public static void GetMapMinLevelAndZhuanSheng(int mapCode, out int minLevel, out int minZhuanSheng)
        {
            GMapData mapData = ConfigSettings.GetMapData(mapCode);
            minLevel = null == mapData ? 0 : mapData.MinLevel;
            minZhuanSheng = null == mapData ? 0 : mapData.MinZhuanSheng;
        }

        public static MapTypes GetMapType(int mapCode)
        {
            GMapData mapData = ConfigSettings.GetMapData(mapCode);
            return null == mapData ? MapTypes.NormalMap : mapData.MapType;
        }

        /// <summary>
        /// The scene class of the role's current map.
        /// </summary>
        public static SceneUIClasses GetMapSceneUIClass()
        {
            GMapData mapData = ConfigSettings.GetMapData(Data.roleData.MapCode);
            return null == mapData ? SceneUIClasses.Normal : mapData.SceneUIClass;
        }

        /// <summary>
        /// Whether the scene class is that of a cross-server event map.
        /// </summary>
        public static bool IsKuaFuHuoDongMapSceneUIClass(SceneUIClasses sceneUIClass)
        {
            return SceneUIClasses.HuanYingSiYuan == sceneUIClass;
        }

        public static bool OnObstructionByGrid(Point grid, GMapData mapData)
        {
            return GMapData.Block == mapData.GetGrid(grid.X, grid.Y);
        }

        /// <summary>
        /// The direction (0 up, then clockwise to 7) in which the point (x, y) lies from (baseX, baseY).
        /// </summary>
        public static double GetDirectionByAspect(double x, double y, double baseX, double baseY)
        {
            double angle = Math.Atan2(x - baseX, baseY - y);
            return ((int)Math.Round(angle / (Math.PI / 4)) + 8) % 8;
        }
        #endregion

        #region 角色
        public static double GetCurrentRoleProp(int category, int prop)
        {
            double[] props = null;
            if (Data.roleData.ExtProps.TryGetValue(category, out props) && prop < props.Length)
            {
                return props[prop];
            }
            return 0;
        }

        public static SkillData GetSkillDataByID(int skillID)
        {
            return Data.roleData.SkillDataList.Find(sd => sd.SkillID == skillID);
        }

        public static int GetVIPLeve()
        {
            return Data.roleData.VIPLevel;
        }

        /// <summary>
        /// The base occupation of an advanced one (the last digit).
        /// </summary>
        public static int CalcOriginalOccupationID(int occupation)
        {
            return occupation % 10;
        }

        /// <summary>
        /// The name by which the server knows the role.
        /// </summary>
        public static string FormatRoleName(RoleDataMini roleData)
        {
            return roleData.RoleName;
        }

        /// <summary>
        /// The name shown to players, with the role's server zone.
        /// </summary>
        public static string FormatShowName(RoleDataMini roleData)
        {
            return StringUtil.substitute("S{0}.{1}", roleData.ZoneID, roleData.RoleName);
        }

        public static string FormatRoleLevel(RoleDataMini roleData)
        {
            return StringUtil.substitute(GetLang("{0}[{1}转]"), roleData.Level, roleData.ChangeLifeCount);
        }

        /// <summary>
        /// Whether target is a foe of self: monsters and banners always, roles where the map's PK
        /// mode allows fighting or the PK mode is ignored.
        /// </summary>
        public static bool IsOpposition(GSprite self, GSprite target, bool ignorePKMode, int pkMode)
        {
            if (null == self || null == target || self == target)
            {
                return false;
            }

            if (GSpriteTypes.Monster == target.SpriteType || GSpriteTypes.JunQi == target.SpriteType)
            {
                return true;
            }

            if (GSpriteTypes.Other == target.SpriteType || GSpriteTypes.FakeRole == target.SpriteType)
            {
                return ignorePKMode || pkMode > 0;
            }

            return false;
        }

        public static void SetGlobalGameCursor(Canvas cursorImage, int cursorID)
        {
            Data.GameCursorImageID = cursorID;
        }
        #endregion

        #region 特效
        /// <summary>
        /// A decoration of the code, placed at pos on the map when inMap, otherwise left for the
        /// caller to hang on a sprite.
        /// </summary>
        public static GDecoration GetDecoration(int code, GDecorationTypes decoType, Point pos, bool inMap = true, string name = null,
            int lifeTicks = -1, int zIndex = -1, bool visible = true, bool roleMagic = false)
        {
            GDecoration deco = U3DUtils.NEW<GDecoration>();
            deco.Code = code;
            deco.DecoType = decoType;
            deco.Name = null == name ? StringUtil.substitute("Decoration_{0}", code) : name;
            deco.IsRoleMagic = roleMagic;
            deco.Visibility = visible;

            DecorationVO decorationVO = null;
            if (ConfigSettings.Decorations.TryGetValue(code, out decorationVO))
            {
                deco.HangPos = decorationVO.HangPos;
            }

            if (inMap)
            {
                deco.cx = pos.X;
                deco.cy = pos.Y;
            }

            if (lifeTicks > 0)
            {
                deco.LifeTicks = lifeTicks;
            }

            if (zIndex >= 0)
            {
                deco.ZIndex = zIndex;
            }

            return deco;
        }

        /// <summary>
        /// The decoration that shows the buffer, or -1.
        /// </summary>
        public static int GetBufferDecID(int bufferID)
        {
            foreach (KeyValuePair<int, DecorationVO> item in ConfigSettings.Decorations)
            {
                if (item.Value.BufferID == bufferID)
                {
                    return item.Key;
                }
            }
            return -1;
        }

        /// <summary>
        /// The decoration code that the magic names under the field name: the sprite's occupation
        /// picks from the list (the last entry at most), the first without a sprite; -1 for none.
        /// </summary>
        public static int GetMagicCode(MagicInfoVO mi, string name, GSprite sprite = null)
        {
            if (null == mi)
            {
                return -1;
            }

            string codes = typeof(MagicInfoVO).GetField(name).GetValue(mi) as string;
            if (string.IsNullOrEmpty(codes))
            {
                return -1;
            }

            string[] list = codes.Split(',');
            int index = null == sprite ? 0 : Math.Min(sprite.Occupation, list.Length - 1);
            return SafeConvertToInt32(list[index]);
        }
        #endregion

        /// <summary>
        /// Takes the object out of the scene or the sprite that holds it, and destroys it.
        /// </summary>
        public static void RemoveObject(IObject obj)
        {
            ObjectsManager.Remove(obj);
            Canvas canvas = obj as Canvas;
            if (null != canvas.Parent)
            {
                canvas.Parent.Children.Remove(canvas);
            }
            UnityEngine.Object.Destroy(canvas.gameObject);
        }

        public static void RemoveStoryboard(string name)
        {
            Data.Storyboards.Remove(name);
        }
    }
}
