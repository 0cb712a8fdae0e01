/*
 * Holds one static list of the objects in the scene, shared by all callers. Add also places the
 * object in the game scene's UI tree, while Remove and Clear change only the list.
 */
using System.Collections.Generic;
using AldaRix.GameEngine.Interface;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.SilverLight;

namespace AldaRix.GameEngine.Scene
{
    /// <summary>
    /// The objects standing in the current scene.
    /// </summary>
    public static class ObjectsManager
    {
        private static readonly List<IObject> ObjectsList = new List<IObject>();

        /// <summary>
        /// Returns the live list rather than a copy, so changes made by callers reach the manager.
        /// </summary>
        public static List<IObject> GetObjectsList()
        {
            return ObjectsList;
        }

        /// <summary>
        /// Puts the object in the current scene.
        /// </summary>
        public static void Add(IObject obj)
        {
            ObjectsList.Add(obj);
            Global.Data.GameScene.Children.Add(obj as Canvas);
        }

        public static void Remove(IObject obj)
        {
            ObjectsList.Remove(obj);
        }

        public static void Clear()
        {
            ObjectsList.Clear();
        }

        public static IObject FindSprite(string name)
        {
            // Returns the first object whose Name matches, or null if none does.
            return ObjectsList.Find(obj => obj.Name == name);
        }
    }
}
