using AldaRix.Drawing;

namespace AldaRix.GameEngine.SilverLight
{
    public enum ChildWindowModalType
    {
        None = 0,
        Translucent,
    }

    /// <summary>
    /// A titled window whose content goes in its Body.
    /// </summary>
    public class GChildWindow : Canvas
    {
        public string Title;
        public Point MapPoint;
        public bool Modal;
        public bool IsShowModal;
        public ChildWindowModalType ModalType;
        public Canvas Body;
        /// <summary>
        /// Told when the window closes itself (NotifyClose), with the reason as ID.
        /// </summary>
        public DPSelectedItemEventHandler DPSelectedItem;

        protected void Awake()
        {
            Width = 400;
            Height = 300;
            Body = AddNew<Canvas>();
        }

        public Canvas BodyPresenter
        {
            get { return Body; }
        }

        /// <summary>
        /// Puts the content in the presenter at left/top; fitContent sizes the window to it.
        /// </summary>
        public void SetContent(Canvas presenter, Canvas content, double left, double top, bool fitContent)
        {
            Canvas.SetLeft(content, left);
            Canvas.SetTop(content, top);
            presenter.Children.Add(content);
            if (fitContent)
            {
                Width = content.Width;
                Height = content.Height;
            }
        }

        /// <summary>
        /// The window hides itself and tells its owner, which closes it for good.
        /// </summary>
        public void NotifyClose(int id)
        {
            Visibility = false;
            if (null != DPSelectedItem)
            {
                DPSelectedItem(this, new DPSelectedItemEventArgs { ID = id });
            }
        }
    }

    public class NoTitleWindow : Canvas
    {
        public Point MapPoint;
    }

    public class NoBorderWindow : Canvas
    {
    }

    /// <summary>
    /// An irregular window drawn from a bitmap.
    /// </summary>
    public class GBitmapWindow : Canvas
    {
    }
}
