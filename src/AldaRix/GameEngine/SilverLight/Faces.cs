using System;
using AldaRix.GameEngine.Logic;

namespace AldaRix.GameEngine.SilverLight
{
    /// <summary>
    /// A role's face: the leader's own, or the target's (a role, a fake role or a monster).
    /// </summary>
    public class RoleFace : Canvas
    {
        public int RoleID;
        public GSpriteTypes ObjectFaceType;
        public string VSName;
        public string ShowName;
        public string VLevel;
        public int VipLev;
        public string StallName;
        /// <summary>
        /// The photo; the art is not loaded, the face keeps its URL.
        /// </summary>
        public string RolePhotoUrl;
        public bool isTeam;
        public bool TeamMode;
        public double LifePercent;
        public double MagicPercent;
        public string LifeText;
        public string MagicText;
    }

    /// <summary>
    /// A boss's face: its life is shown as a stack of bars, each worth an equal share.
    /// </summary>
    public class BossFace : Canvas
    {
        public int RoleID;
        public int MonsterID;
        public string VSName;
        public string VLevel;
        public int BarCount;
        public double BarLife;
        /// <summary>
        /// Bars that still hold life, and how full the top one is.
        /// </summary>
        public int LifeBars;
        public double BarPercent;

        public void SetLifeInfo(double maxLife, int barCount, int level)
        {
            BarCount = barCount;
            BarLife = maxLife / barCount;
            VLevel = level.ToString();
        }

        public void UpdateLife(double life)
        {
            LifeBars = (int)Math.Ceiling(life / BarLife);
            BarPercent = LifeBars > 0 ? life / BarLife - (LifeBars - 1) : 0;
        }
    }

    public class ExperienceBar : Canvas
    {
        public double EXPPercent;
        public string ExpValue;
    }

    /// <summary>
    /// The gathering bar, which runs down the gathered object's life.
    /// </summary>
    public class CaijiBar : Canvas
    {
        public int RoleID;
        public int TotalValue;
        public CaijiTypes CaijiType;
        public int StartTicks;

        public void StartCaiJi(int roleID, int totalValue, CaijiTypes caijiType)
        {
            RoleID = roleID;
            TotalValue = totalValue;
            CaijiType = caijiType;
            StartTicks = U3DUtils.GetTimer();
        }
    }
}
