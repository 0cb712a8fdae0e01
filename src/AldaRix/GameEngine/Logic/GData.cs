using System.Collections.Generic;
using AldaRix.Drawing;
using AldaRix.GameEngine.Scene;
using AldaRix.GameEngine.SilverLight;
using Server.Data;
using UnityEngine;

namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// The game's data: what the server sent of the role and the world around it, and the client's state.
    /// </summary>
    public class GData
    {
        public RoleData roleData = new RoleData();
        public Dictionary<int, RoleData> OtherRoles = new Dictionary<int, RoleData>();
        public Dictionary<int, FakeRoleData> FakeRoles = new Dictionary<int, FakeRoleData>();
        public Dictionary<int, MonsterData> SystemMonsters = new Dictionary<int, MonsterData>();
        public Dictionary<int, BiaoCheData> BiaoChes = new Dictionary<int, BiaoCheData>();
        public Dictionary<int, JunQiData> JunQis = new Dictionary<int, JunQiData>();
        public List<AutoRoadItem> AutoRoadItemsList = new List<AutoRoadItem>();
        public LeadInfo LeadInfo = new LeadInfo();
        /// <summary>
        /// Experience needed at each level.
        /// </summary>
        public long[] LevelUpExperienceList = new long[0];
        /// <summary>
        /// Factor on the needed experience by rebirth count.
        /// </summary>
        public Dictionary<int, double> LevelUpExpProportionList = new Dictionary<int, double>();

        public GScene GameScene;
        public GRadarMap GameRadarMap;
        public List<QuickKeyItem> MainQuickKeyItems = new List<QuickKeyItem>();
        public int GameCursorImageID;
        /// <summary>
        /// When each role last spoke.
        /// </summary>
        public Dictionary<int, long> TalkDict = new Dictionary<int, long>();
        /// <summary>
        /// Each walking sprite's storyboard: where it walks to, by sprite name.
        /// </summary>
        public Dictionary<string, Point> Storyboards = new Dictionary<string, Point>();

        public int RoleID
        {
            get { return roleData.RoleID; }
        }
    }

    /// <summary>
    /// Where the current task leads: a map and a point in scene units on the x/z plane.
    /// </summary>
    public class LeadInfo
    {
        public int MapCode;
        public Vector3 TaskTargetPos;
    }
}
