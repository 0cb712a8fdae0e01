/*
 * Loads game configuration from XML files in the Config folder under the data path and serves it
 * through static accessors. Each accessor passes its own static cache field by ref to
 * ConfigXml.Load, which reads the file when the field is null and returns the same dictionary
 * afterwards. Attributes are read as strings: a missing one is empty, an empty integer is 0, and
 * Find turns an unknown ID into null. Each map entry also gets an obstruction grid sized from its
 * width, height and cell size, with block and safe cells marked from cell lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Map;

namespace Server.Data
{
    /// <summary>
    /// Reads the config files under Assets/Config, each a root element of entries keyed by ID.
    /// </summary>
    internal static class ConfigXml
    {
        public static List<XElement> Elements(string file)
        {
            // XElement.Load throws if the file is missing or is not well-formed XML; only the
            // root's direct children are returned, one per entry.
            return new List<XElement>(XElement.Load(Path.Combine(UnityEngine.Application.dataPath, "Config", file + ".xml")).Elements());
        }

        /// <summary>
        /// The entries of the file by ID, read into dict the first time.
        /// </summary>
        public static Dictionary<int, T> Load<T>(ref Dictionary<int, T> dict, string file, Func<XElement, T> make)
        {
            if (null == dict)
            {
                // The field is assigned before the entries are read, so if a parse throws partway,
                // the entries read so far stay cached and later calls return them without
                // rereading the file.
                dict = new Dictionary<int, T>();
                foreach (XElement e in Elements(file))
                {
                    // Assigning by index lets a later entry with a repeated ID replace an earlier
                    // one instead of throwing; an entry with no ID attribute is stored under 0.
                    dict[Int(e, "ID")] = make(e);
                }
            }
            return dict;
        }

        public static T Find<T>(Dictionary<int, T> dict, int id) where T : class
        {
            T value = null;
            // TryGetValue leaves value null when the ID is absent, so callers get null rather than
            // an exception.
            dict.TryGetValue(id, out value);
            return value;
        }

        public static string Str(XElement e, string name)
        {
            XAttribute att = e.Attribute(name);
            // A missing attribute reads as an empty string, which Int turns into 0 and Ints into
            // an empty array.
            return null == att ? string.Empty : att.Value;
        }

        public static int Int(XElement e, string name)
        {
            string value = Str(e, name);
            // Only an absent or empty attribute gives 0; text such as "1.5" makes int.Parse throw
            // FormatException.
            return string.Empty == value ? 0 : int.Parse(value);
        }

        public static int[] Ints(string value, char separator)
        {
            // Split on an empty string would give one empty part that int.Parse rejects, hence
            // this case. Otherwise "3,5" gives {3, 5}, while "3,,5" throws on the empty middle
            // part.
            if (string.Empty == value)
            {
                return new int[0];
            }
            return Array.ConvertAll(value.Split(separator), int.Parse);
        }
    }

    public class GoodVO
    {
        public int Categoriy;
        public string ResName;
    }

    public static class ConfigGoods
    {
        private static Dictionary<int, GoodVO> goodsXmlNodeDict;

        public static Dictionary<int, GoodVO> GoodsXmlNodeDict
        {
            // Each read of the property goes through Load, so the Goods file is parsed on first
            // access and the same dictionary is returned from then on.
            get { return ConfigXml.Load(ref goodsXmlNodeDict, "Goods", e => new GoodVO { Categoriy = ConfigXml.Int(e, "Categoriy"), ResName = ConfigXml.Str(e, "ResName") }); }
        }
    }

    public class MonsterVO
    {
        /// <summary>
        /// [kind, count]: kind 1 an ordinary monster, kind 2 a boss with count life bars.
        /// </summary>
        public int[] XueTiaoType;
    }

    public static class ConfigMonsters
    {
        private static Dictionary<int, MonsterVO> monsterDict;

        public static MonsterVO GetMonsterXmlNodeByID(int id)
        {
            // "2,3" gives {2, 3}; an absent XueTiaoType gives an empty array, on which reading
            // element 0 throws IndexOutOfRangeException.
            return ConfigXml.Find(ConfigXml.Load(ref monsterDict, "Monsters", e => new MonsterVO { XueTiaoType = ConfigXml.Ints(ConfigXml.Str(e, "XueTiaoType"), ',') }), id);
        }
    }

    public class MagicInfoVO
    {
        public int MagicType;
        /// <summary>
        /// Seconds the effect lasts at each skill level, comma separated.
        /// </summary>
        public string MagicTime;
        public string MagicColor;
        public int DelayDecoToMap;
        public int ToOcuupation;
        /// <summary>
        /// Decoration codes, one per occupation, comma separated.
        /// </summary>
        public string TargetDecoration;
        public string DelayDecoration;
    }

    public static class ConfigMagicInfos
    {
        private static Dictionary<int, MagicInfoVO> magicDict;

        public static MagicInfoVO GetMaigcInfoVOByCode(int code)
        {
            return ConfigXml.Find(ConfigXml.Load(ref magicDict, "MagicInfos", e => new MagicInfoVO
            {
                MagicType = ConfigXml.Int(e, "MagicType"),
                MagicTime = ConfigXml.Str(e, "MagicTime"),
                MagicColor = ConfigXml.Str(e, "MagicColor"),
                DelayDecoToMap = ConfigXml.Int(e, "DelayDecoToMap"),
                ToOcuupation = ConfigXml.Int(e, "ToOcuupation"),
                TargetDecoration = ConfigXml.Str(e, "TargetDecoration"),
                DelayDecoration = ConfigXml.Str(e, "DelayDecoration"),
            }), code);
        }
    }

    public class DecorationVO
    {
        /// <summary>
        /// 1: the decoration hangs on its sprite and moves with it.
        /// </summary>
        public int HangPos;
        /// <summary>
        /// The buffer that this decoration shows, or 0.
        /// </summary>
        public int BufferID;
    }

    /// <summary>
    /// Maps, decorations and system parameters.
    /// </summary>
    public static class ConfigSettings
    {
        private static Dictionary<int, GMapData> mapDict;
        private static Dictionary<int, DecorationVO> decorationDict;
        private static Dictionary<string, string> systemParamDict;

        public static GMapData GetMapData(int mapCode)
        {
            return ConfigXml.Find(ConfigXml.Load(ref mapDict, "Maps", LoadMapData), mapCode);
        }

        public static int GetMapPicCodeByCode(int mapCode)
        {
            GMapData mapData = GetMapData(mapCode);
            // An unknown map falls back to its own code as the picture code: map 7 with no entry
            // gives 7.
            return null == mapData ? mapCode : mapData.PicCode;
        }

        /// <summary>
        /// The map's name; for an unknown map the code itself when codeIfMissing, else empty.
        /// </summary>
        public static string GetMapNameByCode(int mapCode, bool codeIfMissing)
        {
            GMapData mapData = GetMapData(mapCode);
            if (null != mapData)
            {
                return mapData.MapName;
            }
            return codeIfMissing ? mapCode.ToString() : string.Empty;
        }

        public static Dictionary<int, DecorationVO> Decorations
        {
            get { return ConfigXml.Load(ref decorationDict, "Decorations", e => new DecorationVO { HangPos = ConfigXml.Int(e, "HangPos"), BufferID = ConfigXml.Int(e, "BufferID") }); }
        }

        public static Dictionary<string, string> SystemParams
        {
            get
            {
                // Keyed by the Name attribute rather than ID, so Load can't be used. A repeated
                // Name keeps the last Value, and entries without a Name gather under the empty
                // string.
                if (null == systemParamDict)
                {
                    systemParamDict = new Dictionary<string, string>();
                    foreach (XElement e in ConfigXml.Elements("SystemParams"))
                    {
                        systemParamDict[ConfigXml.Str(e, "Name")] = ConfigXml.Str(e, "Value");
                    }
                }
                return systemParamDict;
            }
        }

        private static GMapData LoadMapData(XElement e)
        {
            GMapData mapData = new GMapData
            {
                MapCode = ConfigXml.Int(e, "ID"),
                MapName = ConfigXml.Str(e, "Name"),
                PicCode = ConfigXml.Int(e, "PicCode"),
                MapType = (MapTypes)ConfigXml.Int(e, "MapType"),
                SceneUIClass = (SceneUIClasses)ConfigXml.Int(e, "SceneUIClass"),
                MinLevel = ConfigXml.Int(e, "MinLevel"),
                MinZhuanSheng = ConfigXml.Int(e, "MinZhuanSheng"),
                MapWidth = ConfigXml.Int(e, "Width"),
                MapHeight = ConfigXml.Int(e, "Height"),
                GridSizeX = ConfigXml.Int(e, "GridSizeX"),
                GridSizeY = ConfigXml.Int(e, "GridSizeY"),
                PKMode = ConfigXml.Int(e, "PKMode"),
            };
            // Cell counts round up so a partial last cell still gets a slot: width 1000 with
            // GridSizeX 64 gives (1000 + 63) / 64 = 16 columns, where 15 would cover only 960. A
            // GridSizeX or GridSizeY of 0, including an absent attribute, throws
            // DivideByZeroException.
            mapData.Obstructions = new byte[(mapData.MapWidth + mapData.GridSizeX - 1) / mapData.GridSizeX, (mapData.MapHeight + mapData.GridSizeY - 1) / mapData.GridSizeY];
            // Blocks are marked before Safe, so a cell in both lists ends with the Safe value.
            MarkGrids(mapData, ConfigXml.Str(e, "Blocks"), GMapData.Block);
            MarkGrids(mapData, ConfigXml.Str(e, "Safe"), GMapData.Safe);
            return mapData;
        }

        /// <summary>
        /// Cells given as "x,y;x,y".
        /// </summary>
        private static void MarkGrids(GMapData mapData, string grids, byte value)
        {
            // RemoveEmptyEntries lets an empty attribute or a trailing ';' mark nothing:
            // "3,4;5,6;" marks cells (3,4) and (5,6).
            foreach (string grid in grids.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int[] xy = ConfigXml.Ints(grid, ',');
                // x indexes the first dimension (columns from the width) and y the second. A cell
                // outside the grid, or one with fewer than two numbers, throws
                // IndexOutOfRangeException.
                mapData.Obstructions[xy[0], xy[1]] = value;
            }
        }
    }
}
