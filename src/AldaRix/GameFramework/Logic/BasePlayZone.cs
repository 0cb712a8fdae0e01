using AldaRix.GameEngine.SilverLight;
using UnityEngine;

namespace AldaRix.GameFramework.Logic
{
    /// <summary>
    /// A play screen: the root of its UI tree.
    /// </summary>
    public class BasePlayZone : Canvas
    {
        public Canvas Root;
    }

    /// <summary>
    /// What the wizard (the guided help) asks of a screen.
    /// </summary>
    public interface ISystemHelpPart
    {
        Bounds GetBounds(int id);

        void PreWizardExec();
    }

    /// <summary>
    /// The platform SDK that the client was started under.
    /// </summary>
    public static class PlatSDKMgr
    {
        /// <summary>
        /// The platform's name, set by the launcher; empty when there is none.
        /// </summary>
        public static string PlatName = string.Empty;
    }
}
