using AldaRix.Drawing;
using AldaRix.GameEngine.Interface;
using UnityEngine;

namespace AldaRix.GameEngine.Logic
{
    public static class U3DUtils
    {
        /// <summary>
        /// A new GameObject carrying a new T.
        /// </summary>
        public static T NEW<T>() where T : Component, new()
        {
            return new GameObject(typeof(T).Name).AddComponent<T>();
        }

        /// <summary>
        /// Milliseconds of game time.
        /// </summary>
        public static int GetTimer()
        {
            return (int)(Time.fixedTime * 1000);
        }

        /// <summary>
        /// The camera looks straight down on the map, so the screen point less the map root's offset
        /// is the map point under it.
        /// </summary>
        public static GameObject HitTest(Vector3 position, int mask)
        {
            Point mapPoint = Global.Data.GameScene.GetMapPoint();
            Collider2D collider = Physics2D.OverlapPoint(new Vector2(position.x - mapPoint.X, position.y - mapPoint.Y), mask);
            return null == collider ? null : collider.gameObject;
        }

        public static IObject GetGameObjectOwnerObject(GameObject gameObject)
        {
            return gameObject.GetComponent<IObject>();
        }
    }
}
