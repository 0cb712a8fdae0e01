using System.Collections.Generic;
using AldaRix.Drawing;
using AldaRix.GameEngine.Interface;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Map;
using AldaRix.GameEngine.Scene;
using AldaRix.GameEngine.SilverLight;
using UnityEngine;

namespace AldaRix.GameEngine.Sprite
{
    /// <summary>
    /// A role, monster, pet, cart or banner in the scene. Its GameObject has a box collider of its
    /// size around its map position on the Sprites layer, so a click can hit it.
    /// </summary>
    public class GSprite : GObject
    {
        public int RoleID;
        public GSpriteTypes SpriteType;
        public int OwnerRoleID;
        public int Occupation;
        /// <summary>
        /// 0 up, then clockwise to 7.
        /// </summary>
        public double Direction;
        public double VLife;
        public double VLifeMax;
        public double LifeWidth;
        public double LifeTotalWidth = 60;
        public string VTalk;
        public long MaskTicks;
        public SolidColorBrush MaskBrush;
        public bool ShadowVisible;
        /// <summary>
        /// The goods that the role wears, which make its body.
        /// </summary>
        public List<int> BodyGoods = new List<int>();

        protected void Awake()
        {
            Width = 64;
            Height = 96;
            gameObject.layer = LayerMask.NameToLayer("Sprites");
            gameObject.AddComponent<BoxCollider2D>().size = new Vector2((float)Width, (float)Height);
        }

        /// <summary>
        /// Sets the sprite going: its 3D object turns to its direction.
        /// </summary>
        public void Start()
        {
            transform.localEulerAngles = new Vector3(0, (float)Direction * 45, 0);
        }

        public Canvas Root
        {
            get { return this; }
        }

        public Point Coordinate
        {
            get { return new Point((int)cx, (int)cy); }
        }

        public int CenterX
        {
            get { return (int)cx; }
        }

        public int CenterY
        {
            get { return (int)cy; }
        }

        public bool IsInSafeRegion
        {
            get
            {
                GMapData mapData = Global.Data.GameScene.CurrentMapData;
                return GMapData.Safe == mapData.GetGrid(CenterX / mapData.GridSizeX, CenterY / mapData.GridSizeY);
            }
        }

        public GSprite Pet
        {
            get { return FindOwned(GSpriteTypes.Pet); }
        }

        public GSprite BiaoChe
        {
            get { return FindOwned(GSpriteTypes.BiaoChe); }
        }

        private GSprite FindOwned(GSpriteTypes spriteType)
        {
            foreach (IObject obj in ObjectsManager.GetObjectsList())
            {
                GSprite sprite = obj as GSprite;
                if (null != sprite && sprite.SpriteType == spriteType && sprite.OwnerRoleID == RoleID)
                {
                    return sprite;
                }
            }
            return null;
        }
    }
}
