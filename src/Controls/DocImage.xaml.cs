/*
 * Hosts an image inside the editor document and lets the user resize it by dragging a handle.
 * Pressing the handle captures the mouse, shows a frame sized to the image and starts tracking
 * moves. Each move resizes the frame by the pointer's offset from the press point, and release
 * applies that same offset to the control's Width and Height. The handle is shown only in the
 * editor's Designer status, driven by the status event subscribed in ResourceLoaded. SetBytes
 * keeps the raw bytes and resource id for GetBytes and ResId and decodes them into the displayed
 * bitmap.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Beetle.Sl.EditorControl.Core;

namespace Beetle.Sl.EditorControl.Controls
{
    public partial class DocImage : UserControl,IEditorControl
    {
        public DocImage()
        {
            InitializeComponent();
            dragEllipse.MouseLeftButtonDown += dragEllipse_MouseLeftButtonDown;
            dragEllipse.MouseLeftButtonUp += dragEllipse_MouseLeftButtonUp;
        }

        private Editor EditorInst { get; set; }

        /// <summary>
        /// MouseMove is subscribed only here and removed on release, so tracking runs just between
        /// press and release; startPoint is set before subscribing, so the move handler can read
        /// its value.
        /// </summary>
        private void dragEllipse_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            dragEllipse.CaptureMouse();
            frameEllipse.Width = ActualWidth;
            frameEllipse.Height = ActualHeight;
            frameEllipse.Visibility = System.Windows.Visibility.Visible;
            popup.IsOpen = true;
            startPoint = e.GetPosition(this);
            MouseMove += DocImage_MouseMove;
        }

        private Point? startPoint ;
        private Point? endPoint ;
        private Point? currentPoint;

        void DocImage_MouseMove(object sender, MouseEventArgs e)
        {
            currentPoint = e.GetPosition(this);
            // New size is the current size plus the drag offset: width 200 pressed at X 200 and
            // moved to X 250 gives 250, and Math.Abs keeps it positive past the opposite edge, as
            // 200 + (-300) gives 100.
            frameEllipse.Width = Math.Abs(ActualWidth + currentPoint.Value.X - startPoint.Value.X);
            frameEllipse.Height = Math.Abs(ActualHeight + currentPoint.Value.Y - startPoint.Value.Y);

        }

        void dragEllipse_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MouseMove -= DocImage_MouseMove;
            dragEllipse.ReleaseMouseCapture();
            endPoint = e.GetPosition(this);
            frameEllipse.Visibility = System.Windows.Visibility.Collapsed;
            popup.IsOpen = false;
            if (startPoint.HasValue && endPoint.HasValue)
            {
                Width = Math.Abs(ActualWidth + endPoint.Value.X - startPoint.Value.X);
                Height = Math.Abs(ActualHeight + endPoint.Value.Y - startPoint.Value.Y);
                // Switching a Stretch of None to Uniform makes the image scale into the new size
                // instead of keeping its natural pixel size.
                if (mainImage.Stretch == Stretch.None)
                    mainImage.Stretch = Stretch.Uniform;
            }

            startPoint = null;
            endPoint = null;
        }

        void EditorInst_EditorStatusChanged(object sender, EventArgs e)
        {
            switch (EditorInst.EditorStatus)
            {
                case EditorStatusEnum.Edit:
                    dragEllipse.Visibility = System.Windows.Visibility.Collapsed;
                    break;
                case EditorStatusEnum.Designer:
                    dragEllipse.Visibility = System.Windows.Visibility.Visible;
                    break;
                case EditorStatusEnum.View:
                    dragEllipse.Visibility = System.Windows.Visibility.Collapsed;
                    break;
                default:
                    break;
            }
        }

        public void ResourceLoaded(Editor editorInst)
        {
            this.EditorInst = editorInst;
            this.EditorInst.EditorStatusChanged += new EventHandler(EditorInst_EditorStatusChanged);

            if (!Double.NaN.Equals(Width) && !double.NaN.Equals(Height))
            {
                mainImage.Stretch = Stretch.Uniform;
            }
        }

        public bool IsHasResours()
        {
            return true;
        }


        public string ResId
        {
            get;set;
        }

        private byte[] imageBytes;
        public byte[] GetBytes()
        {
            return imageBytes;
        }

        public void SetBytes(string resId, byte[] bytes)
        {
            this.ResId = resId;
            this.imageBytes = bytes;
            // A null or empty array is still stored as given but clears the displayed image.
            if (bytes != null && bytes.Length > 0)
            {
                MemoryStream ms = new MemoryStream();
                ms.Write(bytes, 0, bytes.Length);
                ms.Seek(0, SeekOrigin.Begin);
                BitmapImage image = new BitmapImage();
                image.SetSource(ms);
                mainImage.Source = image;
            }
            else
            {
                mainImage.Source = null;
            }
        }
        
    }
}
