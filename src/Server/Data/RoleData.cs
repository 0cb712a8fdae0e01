using System.Collections.Generic;

namespace Server.Data
{
    /// <summary>
    /// What the server sends of a role that is only shown (a fake role's copy); RoleData adds the rest.
    /// </summary>
    public class RoleDataMini
    {
        public int RoleID;
        public string RoleName;
        public int ZoneID;
        public int Level;
        public int ChangeLifeCount;
        public int Occupation;
        public int RoleSex;
        public int TeamID;
        public int LifeV;
        public int MaxLifeV;
        public int MagicV;
        public int MaxMagicV;
        public int MapCode;
        public int PosX;
        public int PosY;
        public int RoleDirection;
    }

    public class RoleData : RoleDataMini
    {
        public long Experience;
        public int VIPLevel;
        public string StallName;
        /// <summary>
        /// The main quick bar: "IDType,ID" entries separated by '|'.
        /// </summary>
        public string MainQuickBarKeys;
        public List<GoodsData> GoodsDataList = new List<GoodsData>();
        public WingData MyWingData = new WingData();
        public List<SkillData> SkillDataList = new List<SkillData>();
        /// <summary>
        /// The role's properties by component category, each indexed by ExRoleProp.
        /// </summary>
        public Dictionary<int, double[]> ExtProps = new Dictionary<int, double[]>();

        /// <summary>
        /// A copy whose goods list and wing can be changed without touching this role.
        /// </summary>
        public object Clone()
        {
            RoleData roleData = (RoleData)MemberwiseClone();
            roleData.GoodsDataList = null == GoodsDataList ? null : new List<GoodsData>(GoodsDataList);
            roleData.MyWingData = null == MyWingData ? new WingData() : new WingData { WingID = MyWingData.WingID, Using = MyWingData.Using };
            return roleData;
        }
    }

    public class GoodsData
    {
        public int GoodsID;
        public int Using;
    }

    public class WingData
    {
        public int WingID;
        public int Using;
    }

    public class SkillData
    {
        public int SkillID;
        public int SkillLevel;
    }

    public class FakeRoleData
    {
        public int FakeRoleID;
        public RoleDataMini MyRoleDataMini;
    }

    public class MonsterData
    {
        public int RoleID;
        public string RoleName;
        public int ExtensionID;
        public int MonsterType;
        public int MonsterLevel;
        public int MasterRoleID;
        public double LifeV;
        public double MaxLifeV;
        public int PosX;
        public int PosY;
    }

    /// <summary>
    /// A banner: LifeV is its maximum and CurrentLifeV what is left.
    /// </summary>
    public class JunQiData
    {
        public int JunQiID;
        public string QiName;
        public int JunQiLevel;
        public int LifeV;
        public int CurrentLifeV;
        public int PosX;
        public int PosY;
    }

    public class BiaoCheData
    {
        public int BiaoCheID;
        public int OwnerRoleID;
        public int PosX;
        public int PosY;
    }

    /// <summary>
    /// One leg of the automatic road: the map and the point it leads to.
    /// </summary>
    public class AutoRoadItem
    {
        public int MapID;
        public AldaRix.Drawing.Point ToPos;
    }
}
