using System.Collections.ObjectModel;
using AldaRix.Drawing;
using AldaRix.GameEngine.Logic;
using UnityEngine;

namespace AldaRix.GameEngine.SilverLight
{
    /// <summary>
    /// An element of the UI tree, laid out at Left/Top inside its parent, stacked by ZIndex. Each
    /// element lives on its own GameObject, parented as the tree is.
    /// </summary>
    public class Canvas : MonoBehaviour
    {
        public Canvas Parent;
        public UIElementCollection Children;
        public double Left;
        public double Top;
        public int ZIndex;
        public double Width;
        public double Height;

        public Canvas()
        {
            Children = new UIElementCollection(this);
        }

        public string Name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public bool Visibility
        {
            get { return gameObject.activeSelf; }
            set { gameObject.SetActive(value); }
        }

        public void Add(Canvas child)
        {
            Children.Add(child);
        }

        /// <summary>
        /// A new element of type T, added as a child.
        /// </summary>
        public T AddNew<T>() where T : Canvas, new()
        {
            T child = U3DUtils.NEW<T>();
            Add(child);
            return child;
        }

        /// <summary>
        /// Takes the element out of this tree, wherever it stands in it.
        /// </summary>
        public bool Remove(Canvas element)
        {
            if (Children.Remove(element))
            {
                return true;
            }
            foreach (Canvas child in Children)
            {
                if (child.Remove(element))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The first element of that name below this one.
        /// </summary>
        public Canvas FindName(string name)
        {
            foreach (Canvas child in Children)
            {
                Canvas found = child.Name == name ? child : child.FindName(name);
                if (null != found)
                {
                    return found;
                }
            }
            return null;
        }

        public Rectangle GetBoundsRect()
        {
            return new Rectangle(0, 0, Width, Height);
        }

        public static double GetLeft(Canvas element)
        {
            return element.Left;
        }

        public static void SetLeft(Canvas element, double left)
        {
            element.Left = left;
        }

        public static double GetTop(Canvas element)
        {
            return element.Top;
        }

        public static void SetTop(Canvas element, double top)
        {
            element.Top = top;
        }

        public static int GetZIndex(Canvas element)
        {
            return element.ZIndex;
        }

        public static void SetZIndex(Canvas element, int zIndex)
        {
            element.ZIndex = zIndex;
        }
    }

    /// <summary>
    /// An element's children; adding one parents it, in the tree and on its GameObject.
    /// </summary>
    public class UIElementCollection : Collection<Canvas>
    {
        private readonly Canvas Owner;

        public UIElementCollection(Canvas owner)
        {
            Owner = owner;
        }

        protected override void InsertItem(int index, Canvas item)
        {
            base.InsertItem(index, item);
            item.Parent = Owner;
            item.transform.SetParent(Owner.transform, false);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Parent = null;
            base.RemoveItem(index);
        }
    }
}
