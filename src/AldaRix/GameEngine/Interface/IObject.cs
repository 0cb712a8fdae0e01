using AldaRix.GameEngine.SilverLight;
using UnityEngine;

namespace AldaRix.GameEngine.Interface
{
    /// <summary>
    /// An object of the scene, found by its name.
    /// </summary>
    public interface IObject
    {
        string Name { get; }
    }

    /// <summary>
    /// A scene object at the map point (cx, cy), on its own 3D GameObject.
    /// </summary>
    public class GObject : Canvas, IObject
    {
        public double cx
        {
            get { return transform.localPosition.x; }
            set { transform.localPosition = new Vector3((float)value, transform.localPosition.y, 0); }
        }

        public double cy
        {
            get { return transform.localPosition.y; }
            set { transform.localPosition = new Vector3(transform.localPosition.x, (float)value, 0); }
        }

        public GameObject The3DGameObject
        {
            get { return gameObject; }
        }

        public void ShowObject()
        {
            Visibility = true;
        }

        public void HideObject()
        {
            Visibility = false;
        }
    }
}
