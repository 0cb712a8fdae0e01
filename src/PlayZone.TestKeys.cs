/*
 * Handles debug hotkeys for the in-game play view and spawns local test copies of the player's
 * character. For each function key, OnTestKey builds server test commands as text, such as
 * "-moveto" or "-addattack", and sends them through SpriteSendChat. Each key is rate-limited
 * through a shared lastF12Time array indexed by slot. The three AddRole methods clone
 * Global.Data.roleData, change the copy, register it in Global.Data.OtherRoles under a new RoleID
 * and hand it to GameScene.ToLoadOtherRole to show it. AddRole makes one copy at a random offset.
 * AddRoleByConfig builds copies from an XML file, and AddRoleByConfig13 builds them from the goods
 * configuration.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Action;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Logic.Manager;
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using Velsavan.HSClientEngine.View;
using AldaRix.GameFramework.ObjectPool.CoreObject;
using AldaRix.GameFramework.Game.Robot;
using AldaRix.GameEngine.Network;
using AldaRix.GameFramework.UI;
using AldaRix.GameFramework.Utils.Lua;
using Server.Data;


using Server.Protocol;
using Server.Tools;
using Server.Tools.Pattern;
using Support;
using ClientTools;
using Server.Tools.JSON;

/// <summary>
/// 游戏运行界面
/// </summary>
public partial class PlayZone : BasePlayZone, ISystemHelpPart
{
    //调试key
    void OnTestKey(KeyCode keyCode)
    {
        // Each branch starts by comparing Time.fixedTime with the time stored in its lastF12Time
        // slot and returns if the gap is under the limit, so holding or repeating a key sends
        // commands at most once per second (0.3 s for F9).
        if (keyCode == KeyCode.F4)
        {
            if (Time.fixedTime - this.lastF12Time[4] < 1f)
            {
                return;
            }
            this.lastF12Time[4] = Time.fixedTime;

            // The current map code is shown to the player before any checks, so it appears even
            // when no move command follows.
            Super.HintMainText("MapCode = " + Global.Data.roleData.MapCode, 10, 3);

            MapTypes myGameMapType = Global.GetMapType(Global.Data.roleData.MapCode);
            // The move command is only sent on normal maps, and not on maps whose scene UI class
            // is NewPlayerMap or PKKing.
            if (myGameMapType == MapTypes.NormalMap)
            {
                var uiclass = Global.GetMapSceneUIClass();
                if (SceneUIClasses.NewPlayerMap == uiclass || SceneUIClasses.PKKing == uiclass) return;
                string _url_map_cmd;
                // The destination is chosen in priority order: the last entry of the auto-road
                // list, then the mini task box target (when the map is not 6090 and a task is
                // set), and finally the lead info target.
                if (Global.Data.AutoRoadItemsList != null && Global.Data.AutoRoadItemsList.Count > 0)
                {
                    // The last road item holds the final destination of the route, so the player
                    // jumps straight to the route's end.
                    var roadItems = Global.Data.AutoRoadItemsList[Global.Data.AutoRoadItemsList.Count - 1];
                    _url_map_cmd = string.Format("-moveto {0} {1} {2}", roadItems.MapID, roadItems.ToPos.X, roadItems.ToPos.Y);
                    GameInstance.Game.SpriteSendChat(0, string.Empty, string.Empty, _url_map_cmd, ChatType.TextOrSymbol);
                }
                else if (Global.Data.roleData.MapCode != 6090
                && null != GameTaskBoxMini
                && GameTaskBoxMini.TaskID > 0)
                {
                    _url_map_cmd = string.Format("-moveto {0} {1} {2}", GameTaskBoxMini.MapCode, GameTaskBoxMini.ToPosX, GameTaskBoxMini.ToPosY);
                    GameInstance.Game.SpriteSendChat(0, string.Empty, string.Empty, _url_map_cmd, ChatType.TextOrSymbol);
                }
                else
                {
                    // Each coordinate is cast to int before it is multiplied by 100, so the
                    // fractional part is dropped first; for example, x = 12.7 gives 12 * 100 =
                    // 1200.
                    _url_map_cmd = string.Format("-moveto {0} {1} {2}", Super.GData.LeadInfo.MapCode, (int)Super.GData.LeadInfo.TaskTargetPos.x * 100, (int)Super.GData.LeadInfo.TaskTargetPos.z * 100);
                    GameInstance.Game.SpriteSendChat(0, string.Empty, string.Empty, _url_map_cmd, ChatType.TextOrSymbol);
                }

                //关闭任务追踪
                CloseWorldNavigationWindow();
            }
        }
        else if (keyCode == KeyCode.F5)
        {
            if (Time.fixedTime - this.lastF12Time[5] < 1f)
            {
                return;
            }
            this.lastF12Time[5] = Time.fixedTime;

            
            // The real attack values are captured only on the first press of a series (count 0),
            // before any boost is sent, so they hold the unboosted stats until F7 clears them.
            if (TestGUIData.AddAttribCount == 0)
            {
                TestGUIData.RealAttrib[0] = (long)Global.GetCurrentRoleProp((int)ExtComponentCategory.PlayerProp, (int)ExRoleProp.MinAttack);
                TestGUIData.RealAttrib[1] = (long)Global.GetCurrentRoleProp((int)ExtComponentCategory.PlayerProp, (int)ExRoleProp.MinMagicAttack);
                TestGUIData.RealAttrib[2] = (long)Global.GetCurrentRoleProp((int)ExtComponentCategory.PlayerProp, (int)ExRoleProp.MinWizardry);
            }

            // The count is raised before the amounts are computed, so the first press already uses
            // exponent 1.
            TestGUIData.AddAttribCount++;
            string _url_map_cmd;

            // The attack boost grows by a factor of 4 per press and is capped at int.MaxValue:
            // press 1 gives 80000 and press 8 gives 1,310,720,000. From press 9 on, 20000 * 4^9 is
            // about 5.2e9, so the value is clamped to 2147483647.
            _url_map_cmd = string.Format("-addattack {0} {1}", GetFormatRoleName(Global.Data.roleData),
                (long)Math.Min(int.MaxValue, 20000d * Math.Pow(4d, TestGUIData.AddAttribCount)));
            GameInstance.Game.SpriteSendChat(0, string.Empty, string.Empty, _url_map_cmd, ChatType.TextOrSymbol);

            // The defense boost doubles per press and is capped at 500000: press 1 gives 40000,
            // press 4 gives 320000, and press 5 (640000) is clamped to 500000.
            _url_map_cmd = string.Format("-adddefense {0} {1}", GetFormatRoleName(Global.Data.roleData),
                (long)Mathf.Min(20000f * Mathf.Pow(2f, TestGUIData.AddAttribCount), 500000f));
            GameInstance.Game.SpriteSendChat(0, string.Empty, string.Empty, _url_map_cmd, ChatType.TextOrSymbol);

            {
                // The wizardry test value is a fixed 500000 and does not depend on the press
                // count.
                Int64 val = 500000;

                _url_map_cmd = string.Format("-testdata {0} {1} {2}", 0/*服务器目前没有用这个参数，直接设置为0*/, (int)ExRoleProp.MinWizardry, val);
                GameInstance.Game.SpriteSendChat(0, string.Empty, string.Empty, _url_map_cmd, ChatType.TextOrSymbol);
            }
        }
        else if (keyCode == KeyCode.F7)
        {
            // F7 shares debounce slot 3 with F6, so pressing either key within a second of the
            // other ignores the second key.
            if (Time.fixedTime - this.lastF12Time[3] < 1f)
            {
                return;
            }
            this.lastF12Time[3] = Time.fixedTime;

            // The reset only runs after at least one F5 press. It sends zero for the attack,
            // defense and wizardry test values and clears the captured real stats, so the next F5
            // takes a fresh snapshot.
            if (TestGUIData.AddAttribCount > 0)
            {
                TestGUIData.AddAttribCount = 0;
                string _url_map_cmd = string.Format("-addattack {0} {1}", GetFormatRoleName(Global.Data.roleData), 0);
                GameInstance.Game.SpriteSendChat(0, string.Empty, string.Empty, _url_map_cmd, ChatType.TextOrSymbol);

                _url_map_cmd = string.Format("-adddefense {0} {1}", GetFormatRoleName(Global.Data.roleData), 0);
                GameInstance.Game.SpriteSendChat(0, string.Empty, string.Empty, _url_map_cmd, ChatType.TextOrSymbol);
                {
                    Int64 val = 0;

                    _url_map_cmd = string.Format("-testdata {0} {1} {2}", 0/*服务器目前没有用这个参数，直接设置为0*/, (int)ExRoleProp.MinWizardry, val);
                    GameInstance.Game.SpriteSendChat(0, string.Empty, string.Empty, _url_map_cmd, ChatType.TextOrSymbol);
                }


                TestGUIData.RealAttrib[0] = 0;
                TestGUIData.RealAttrib[1] = 0;
                TestGUIData.RealAttrib[2] = 0;

            }
        }
        else if (keyCode == KeyCode.F6)
        {
            // Slot 3 is shared with F7 (see that branch).
            if (Time.fixedTime - this.lastF12Time[3] < 1f)
            {
                return;
            }
            this.lastF12Time[3] = Time.fixedTime;

            //加元宝

            var _url_map_cmd = string.Format("-addyl {0} 99999999", GetFormatRoleName(Global.Data.roleData));
            // Five separate resource grants follow, each with the amount 99999999, and each is
            // sent as its own chat command.
            GameInstance.Game.SpriteSendChat(0, string.Empty, string.Empty, _url_map_cmd, ChatType.TextOrSymbol);


            //加灵力
            _url_map_cmd = string.Format("-adddj {0} 99999999", GetFormatRoleName(Global.Data.roleData));
            GameInstance.Game.SpriteSendChat(0, string.Empty, string.Empty, _url_map_cmd, ChatType.TextOrSymbol);

            //加铜钱
            _url_map_cmd = string.Format("-addmoney {0} 99999999", GetFormatRoleName(Global.Data.roleData));
            GameInstance.Game.SpriteSendChat(0, string.Empty, string.Empty, _url_map_cmd, ChatType.TextOrSymbol);

            //加绑钻
            _url_map_cmd = string.Format("-addgold {0} 99999999", GetFormatRoleName(Global.Data.roleData));
            GameInstance.Game.SpriteSendChat(0, string.Empty, string.Empty, _url_map_cmd, ChatType.TextOrSymbol);


            //加经验
            _url_map_cmd = string.Format("-modifyparams {0} {1} {2}", GetFormatRoleName(Global.Data.roleData), (int)ModifyParamFrom.TransExcrtement, 99999999);
            GameInstance.Game.SpriteSendChat(0, string.Empty, string.Empty, _url_map_cmd, ChatType.TextOrSymbol);
        }
        else if (keyCode == KeyCode.F8)
        {
            if (Time.fixedTime - this.lastF12Time[7] < 1f)
            {
                return;
            }
            this.lastF12Time[7] = Time.fixedTime;

            // Four -addid commands are sent that differ only in the second argument; the remaining
            // arguments are identical in every call.
            string _url_map_cmd = string.Format("-addid {0} {1} {2} {3} {4} {5} {6} {7} {8} {9}", GetFormatRoleName(Global.Data.roleData), 6000, 80, 0, 0, 0, 0, 0, 0, 0);
            GameInstance.Game.SpriteSendChat(0, string.Empty, string.Empty, _url_map_cmd, ChatType.TextOrSymbol);

            _url_map_cmd = string.Format("-addid {0} {1} {2} {3} {4} {5} {6} {7} {8} {9}", GetFormatRoleName(Global.Data.roleData), 6003, 80, 0, 0, 0, 0, 0, 0, 0);
            GameInstance.Game.SpriteSendChat(0, string.Empty, string.Empty, _url_map_cmd, ChatType.TextOrSymbol);

            _url_map_cmd = string.Format("-addid {0} {1} {2} {3} {4} {5} {6} {7} {8} {9}", GetFormatRoleName(Global.Data.roleData), 6009, 80, 0, 0, 0, 0, 0, 0, 0);
            GameInstance.Game.SpriteSendChat(0, string.Empty, string.Empty, _url_map_cmd, ChatType.TextOrSymbol);

            _url_map_cmd = string.Format("-addid {0} {1} {2} {3} {4} {5} {6} {7} {8} {9}", GetFormatRoleName(Global.Data.roleData), 6050, 80, 0, 0, 0, 0, 0, 0, 0);
            GameInstance.Game.SpriteSendChat(0, string.Empty, string.Empty, _url_map_cmd, ChatType.TextOrSymbol);
        }
        else if (keyCode == KeyCode.F9)
        {
            if (Time.fixedTime - this.lastF12Time[11] < 0.3f)
            {
                return;
            }
            this.lastF12Time[11] = Time.fixedTime;

            // ShowAllIcon fills this dictionary and RestoreOpenState reads it, so both calls must
            // get the same instance, placed around the icon layout reset.
            System.Collections.Generic.Dictionary<int, bool> stateRec = new System.Collections.Generic.Dictionary<int, bool>();
            GongnengYugaoMgr.ShowAllIcon(stateRec);
            {
                GameMenuIconBoxContainer.ReSetIconPos();
            }
            GongnengYugaoMgr.RestoreOpenState(stateRec);
            {
                //把经常在左上角的两个按钮显示出来
                GameCtrlBar.BaitanIcon.gameObject.SetActive(true);
                GameTopIconBox.HefuIcon.gameObject.SetActive(true);
                GameTopIconBox.JieRiIcon.gameObject.SetActive(true);
            }
        }
    }
    private void AddRole()
    {
        // Working on a clone leaves the player's own role data untouched.
        Server.Data.RoleData roleData = (Server.Data.RoleData)Global.Data.roleData.Clone();

        // The timer value serves as the new RoleID and as the key in OtherRoles.
        roleData.RoleID = AldaRix.GameEngine.Logic.Global.GetMyTimer();
        System.Random rand = new System.Random();
        // Random.Next has an exclusive upper bound, so the offset is -600..599 in X and -350..349
        // in Y around the player.
        roleData.PosX += rand.Next(-600, 600);
        roleData.PosY += rand.Next(-350, 350);

        Global.Data.OtherRoles.Add(roleData.RoleID, roleData);
        Global.Data.GameScene.ToLoadOtherRole(roleData, roleData.PosX, roleData.PosY, roleData.RoleDirection, false);
    }
    private void AddRoleByConfig()
    {
        int OffsetX = 120;

        // The XML is read from a path under Application.dataPath, and each "Role" element becomes
        // one clone. Every element must carry WuQi_Zuo, WuQi_You, WingID and Occupation
        // attributes, because their values are read without null checks.
        string text = System.IO.File.ReadAllText(UnityEngine.Application.dataPath + @"/UIResources/Test/RoleXml.Xml");
        System.Xml.Linq.XElement root = System.Xml.Linq.XElement.Parse(text);
        int num = 0;
        foreach (System.Xml.Linq.XElement node in root.Elements("Role"))
        {
            num++;

            Server.Data.RoleData roleData = (Server.Data.RoleData)Global.Data.roleData.Clone();
            // The clone's goods list and wing are emptied first, so the clone shows only the configured
            // items and none of the player's gear.
            if (roleData.GoodsDataList != null)
            {
                roleData.GoodsDataList.Clear();
            }
            else
            {
                roleData.GoodsDataList = new List<Server.Data.GoodsData>();
            }
            roleData.MyWingData = new Server.Data.WingData();
            // Categories 0 through 20 are looked up by their ItemCategories enum name as attribute
            // names. Each non-empty value must parse as an int goods ID and is added as equipped
            // (Using = 1).
            for (int i = 0; i <= 20; i++)
            {
                string str = ((ItemCategories)i).ToString();

                var att = node.Attribute(str);
                if (att != null && att.Value != string.Empty)
                {
                    Server.Data.GoodsData goodsData = new Server.Data.GoodsData();
                    goodsData.Using = 1;
                    goodsData.GoodsID = int.Parse(att.Value);
                    roleData.GoodsDataList.Add(goodsData);
                }
            }
            System.Xml.Linq.XAttribute leftWeapon = node.Attribute("WuQi_Zuo");
            System.Xml.Linq.XAttribute rightWeapon = node.Attribute("WuQi_You");
            System.Xml.Linq.XAttribute wing = node.Attribute("WingID");
            string leftWno = leftWeapon.Value;
            string rightWno = rightWeapon.Value;
            string wno = wing.Value;
            if (leftWno != string.Empty)
            {
                Server.Data.GoodsData goodsDataWuQi = new Server.Data.GoodsData();
                goodsDataWuQi.Using = 1;
                goodsDataWuQi.GoodsID = int.Parse(leftWno);
                roleData.GoodsDataList.Add(goodsDataWuQi);
            }
            if (rightWno != string.Empty)
            {
                Server.Data.GoodsData goodsDataWuQi = new Server.Data.GoodsData();
                goodsDataWuQi.Using = 1;
                goodsDataWuQi.GoodsID = int.Parse(rightWno);
                roleData.GoodsDataList.Add(goodsDataWuQi);
            }
            if (wno != string.Empty)
            {
                // The wing ID is parsed again from the attribute, not from wno; both hold the same
                // string.
                roleData.MyWingData.WingID = int.Parse(node.Attribute("WingID").Value);
                roleData.MyWingData.Using = 1;
            }
            roleData.Occupation = int.Parse(node.Attribute("Occupation").Value);
            // The display name combines the occupation number with the 1-based element index.
            roleData.RoleName = "职业" + int.Parse(node.Attribute("Occupation").Value) + "    编号:" + num;
            // A random 1..99999 offset is added to the timer value so that clones made in the same
            // loop pass get distinct IDs.
            roleData.RoleID = Global.GetMyTimer() + UnityEngine.Random.Range(1, 100000);
            // The clones are placed on a diagonal grid from the index: num = 1 gives X +(120 -
            // 1300) = -1180 and Y +(120 - 300) = -180. For num = 12, num%10 = 2 and num/10 = 1,
            // giving X +(240 + 120 - 1300) = -940 and Y +(240 - 300 - 120) = -180.
            roleData.PosX += ((num % 10) * OffsetX + (num / 10) * OffsetX) - 1300;
            roleData.PosY += ((num % 10) * OffsetX - 300) - ((num / 10) * OffsetX);
            Global.Data.OtherRoles.Add(roleData.RoleID, roleData);
            Global.Data.GameScene.ToLoadOtherRole(roleData, roleData.PosX, roleData.PosY, 0, false);
        }
    }
    private void AddRoleByConfig13()
    {
        // The lambda creates 13 clones for one occupation. It is called once for each of three
        // occupations, so 39 copies are added in total.
        Action<int, string> addOne = (_Occupation, str) =>
        {
            //有multiHit的物品，多生成几个，这样UI上就会分成几行多变情况。
            int maxCountOfMultiHitItem = 0;
            {
                for (int catgory = 0; catgory <= 21; ++catgory)
                {
                    var cur = ConfigGoods.GoodsXmlNodeDict.ToList().Where(s => s.Value.Categoriy == catgory).ToList().Count();
                    if (cur > maxCountOfMultiHitItem)
                        maxCountOfMultiHitItem = cur;
                }
            }
            // Clone n (0..12) wears the n-th matching configured item of each category, so the 13
            // copies step through the item list one by one.
            for (int countOfMultiHit = 0; countOfMultiHit < 13; ++countOfMultiHit)
            {
                Server.Data.RoleData roleData = (Server.Data.RoleData)Global.Data.roleData.Clone();

                roleData.Occupation = _Occupation;
                // Names are the given prefix plus a 1-based index, for example "ZS_1" through
                // "ZS_13".
                roleData.RoleName = str + (countOfMultiHit + 1);
                if (roleData.GoodsDataList != null)
                {
                    roleData.GoodsDataList.Clear();
                }
                else
                {
                    roleData.GoodsDataList = new List<Server.Data.GoodsData>();
                }
                for (ItemCategories i = (ItemCategories)0; i <= ItemCategories.ItemDaTuoJian; ++i)
                {
                    Server.Data.GoodsData goodsData = new Server.Data.GoodsData();
                    List<KeyValuePair<int, GoodVO>> goodsXmlNodes = null;
                    goodsData.Using = 1;

                    // From ItemTouKui through ItemShiPin, and for ItemTuJian, items are matched by
                    // category only. Other categories also require ResName to contain the
                    // occupation prefix, which limits them to items for that occupation.
                    if ((int)ItemCategories.ItemTouKui <= (int)i && i <= ItemCategories.ItemShiPin
                        )
                    {
                        goodsXmlNodes = ConfigGoods.GoodsXmlNodeDict.ToList().Where(s => s.Value.Categoriy == (int)i).ToList();
                    }
                    else if (i == ItemCategories.ItemTuJian)
                    {
                        //把这个装备的分类放在猎魂简之后，没有特殊意义，就是布局上看起来好一点。
                        goodsXmlNodes = ConfigGoods.GoodsXmlNodeDict.ToList().Where(s => s.Value.Categoriy == (int)i).ToList();
                    }
                    else if (i == ItemCategories.ItemChiBang)
                    {
                        //把翅膀的放在任务物品分类后，主要为了看着舒服，没有特殊意义
                        goodsXmlNodes = ConfigGoods.GoodsXmlNodeDict.ToList().Where(s => s.Value.Categoriy == (int)i && s.Value.ResName.Contains(str)).ToList();
                        // The wing ID is set to the clone index itself, not to a configured goods
                        // key.
                        roleData.MyWingData.WingID = countOfMultiHit;
                        roleData.MyWingData.Using = 1;
                    }
                    else
                    {
                        goodsXmlNodes = ConfigGoods.GoodsXmlNodeDict.ToList().Where(s => s.Value.Categoriy == (int)i && s.Value.ResName.Contains(str)).ToList();
                    }

                    // When a category has fewer than n+1 matching items, the slot is left empty on
                    // that clone instead of wrapping around.
                    if (countOfMultiHit <= goodsXmlNodes.Count - 1)
                    {
                        goodsData.GoodsID = goodsXmlNodes[countOfMultiHit].Key;
                        roleData.GoodsDataList.Add(goodsData);
                    }
                }

                roleData.RoleID = Global.GetMyTimer() + UnityEngine.Random.Range(1, 100000);
                // Occupations are spread 340 units apart in X, and the 13 clones of each run from
                // Y -500 (index 0) to +700 (index 12) around the player.
                roleData.PosX += ((0 + (_Occupation - 1)) * 340);
                roleData.PosY += (countOfMultiHit - 5) * 100;
                Global.Data.OtherRoles.Add(roleData.RoleID, roleData);
                Global.Data.GameScene.ToLoadOtherRole(roleData, roleData.PosX, roleData.PosY, 0, false);
            }
        };
        addOne((int)EOccupationType.ZhanShi, "ZS_");
        addOne((int)EOccupationType.FaShi, "FS_");
        addOne((int)EOccupationType.DaoShi, "GS_");
    }
}
