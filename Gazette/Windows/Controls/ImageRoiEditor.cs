/*
 * Shows a bitmap fitted into an Image template part and lets the user edit a rectangular region of
 * interest on it, kept in bitmap pixel coordinates, through nine Thumb parts for corners, edges
 * and centre. UpdateScale derives one uniform scale from the Image's rendered size and the
 * bitmap's pixel size, and UpdateActualRoi multiplies Roi by that scale to publish read-only
 * display-space values the template can bind to. Each thumb drag runs in the same order:
 * DragStarted snapshots Roi into shared working fields, every DragDelta adds the on-screen change
 * divided by the scale to those fields and sets a clamped Roi, and DragCompleted recomputes Roi
 * from the snapshot. Every Roi assignment flows back through the property callback into the
 * display values.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Imaging;

namespace Gazette.Windows.Controls
{
    /// <summary>
    /// Template parts are found by name: "_image" must be an Image and the nine thumb names must be
    /// Thumbs, and a part that is missing or of another type is simply left unhooked.
    /// </summary>
    public class ImageRoiEditor : Control
    {
        /// <summary>
        /// Bitmap being edited; each change reruns UpdateScale, because both the pixel size and the
        /// fit scale depend on it.
        /// </summary>
        public static readonly DependencyProperty ImageSourceProperty =
            DependencyProperty.Register(nameof(ImageSource), typeof(BitmapSource), typeof(ImageRoiEditor),
                new PropertyMetadata(null, OnImageSourcePropertyChanged));

        public BitmapSource ImageSource
        {
            get { return GetValue(ImageSourceProperty) as BitmapSource; }
            set { SetValue(ImageSourceProperty, value); }
        }

        public static readonly DependencyProperty IsRoiVisibleProperty =
            DependencyProperty.Register(nameof(IsRoiVisible), typeof(bool), typeof(ImageRoiEditor),
                new PropertyMetadata(false, OnIsRoiVisiblePropertyChanged));

        public bool IsRoiVisible
        {
            get { return (bool)GetValue(IsRoiVisibleProperty); }
            set { SetValue(IsRoiVisibleProperty, value); }
        }

        /// <summary>
        /// Region in bitmap pixels, not display units; the default is a zero-size Rect at 0,0.
        /// Every change, including the ones the thumb handlers make, recomputes the four ActualRoi
        /// values.
        /// </summary>
        public static readonly DependencyProperty RoiProperty =
            DependencyProperty.Register(nameof(Roi), typeof(Rect), typeof(ImageRoiEditor),
                new PropertyMetadata(new Rect(), OnRoiPropertyChanged));

        public Rect Roi
        {
            get { return (Rect)GetValue(RoiProperty); }
            set { SetValue(RoiProperty, value); }
        }

        /// <summary>
        /// The Actual values are read-only to callers: only this class can set them through the
        /// private keys, so bindings can observe but not write them. ActualImageWidth and
        /// ActualImageHeight are the bitmap's pixel size times the scale.
        /// </summary>
        private static readonly DependencyPropertyKey ActualImageWidthPropertyKey =
            DependencyProperty.RegisterReadOnly(nameof(ActualImageWidth), typeof(double), typeof(ImageRoiEditor),
                new PropertyMetadata(0.0));

        public static readonly DependencyProperty ActualImageWidthProperty =
            ActualImageWidthPropertyKey.DependencyProperty;

        public double ActualImageWidth
        {
            get { return (double)GetValue(ActualImageWidthProperty); }
            private set { SetValue(ActualImageWidthPropertyKey, value); }
        }

        private static readonly DependencyPropertyKey ActualImageHeightPropertyKey =
            DependencyProperty.RegisterReadOnly(nameof(ActualImageHeight), typeof(double), typeof(ImageRoiEditor),
                new PropertyMetadata(0.0));

        public static readonly DependencyProperty ActualImageHeightProperty =
            ActualImageHeightPropertyKey.DependencyProperty;

        public double ActualImageHeight
        {
            get { return (double)GetValue(ActualImageHeightProperty); }
            private set { SetValue(ActualImageHeightPropertyKey, value); }
        }

        /// <summary>
        /// The four ActualRoi values are Roi's left, top, width and height times the scale, which
        /// places the region over the image as it is shown.
        /// </summary>
        private static readonly DependencyPropertyKey ActualRoiXPropertyKey =
            DependencyProperty.RegisterReadOnly(nameof(ActualRoiX), typeof(double), typeof(ImageRoiEditor),
                new PropertyMetadata(0.0));

        public static readonly DependencyProperty ActualRoiXProperty = ActualRoiXPropertyKey.DependencyProperty;

        public double ActualRoiX
        {
            get { return (double)GetValue(ActualRoiXProperty); }
            private set { SetValue(ActualRoiXPropertyKey, value); }
        }

        private static readonly DependencyPropertyKey ActualRoiYPropertyKey =
            DependencyProperty.RegisterReadOnly(nameof(ActualRoiY), typeof(double), typeof(ImageRoiEditor),
                new PropertyMetadata(0.0));

        public static readonly DependencyProperty ActualRoiYProperty = ActualRoiYPropertyKey.DependencyProperty;

        public double ActualRoiY
        {
            get { return (double)GetValue(ActualRoiYProperty); }
            private set { SetValue(ActualRoiYPropertyKey, value); }
        }

        private static readonly DependencyPropertyKey ActualRoiWidthPropertyKey =
            DependencyProperty.RegisterReadOnly(nameof(ActualRoiWidth), typeof(double), typeof(ImageRoiEditor),
                new PropertyMetadata(0.0));

        public static readonly DependencyProperty ActualRoiWidthProperty =
            ActualRoiWidthPropertyKey.DependencyProperty;

        public double ActualRoiWidth
        {
            get { return (double)GetValue(ActualRoiWidthProperty); }
            private set { SetValue(ActualRoiWidthPropertyKey, value); }
        }

        private static readonly DependencyPropertyKey ActualRoiHeightPropertyKey =
            DependencyProperty.RegisterReadOnly(nameof(ActualRoiHeight), typeof(double), typeof(ImageRoiEditor),
                new PropertyMetadata(0.0));

        public static readonly DependencyProperty ActualRoiHeightProperty =
            ActualRoiHeightPropertyKey.DependencyProperty;

        public double ActualRoiHeight
        {
            get { return (double)GetValue(ActualRoiHeightProperty); }
            private set { SetValue(ActualRoiHeightPropertyKey, value); }
        }

        #region Constructors

        /// <summary>
        /// Makes WPF look up the default style keyed by this type, which supplies the template
        /// whose named parts OnApplyTemplate fetches.
        /// </summary>
        static ImageRoiEditor()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ImageRoiEditor),
                new FrameworkPropertyMetadata(typeof(ImageRoiEditor)));
        }

        #endregion

        #region Template children

        /// <summary>
        /// Named parts fetched in OnApplyTemplate; any of them may be null, and every use checks
        /// for that first.
        /// </summary>
        private Image _image;
        private Thumb _roiLeftTopThumb;
        private Thumb _roiTopThumb;
        private Thumb _roiRightTopThumb;
        private Thumb _roiLeftThumb;
        private Thumb _roiCenterThumb;
        private Thumb _roiRightThumb;
        private Thumb _roiLeftBottomThumb;
        private Thumb _roiBottomThumb;
        private Thumb _roiRightBottomThumb;

        #endregion

        #region Fields

        /// <summary>
        /// Bitmap size in pixels, or zero when there is no ImageSource; the drag handlers use it as
        /// the right and bottom limit for Roi.
        /// </summary>
        private Size _imageSize;
        /// <summary>
        /// Display units per bitmap pixel. Handlers divide thumb movement by it to get pixels, and
        /// 100d / _scale gives a minimum region side of 100 display units: at scale 0.5 that is 200
        /// pixels.
        /// </summary>
        private double _scale;

        /// <summary>
        /// Drag working state shared by all nine thumbs. The rectangle is the Roi captured at
        /// DragStarted and is what DragCompleted works from; the two points are its top-left and
        /// bottom-right corners, which DragDelta moves step by step.
        /// </summary>
        private Rect _roiAreaRectangle;
        private Point _roiAreaStartPoint;
        private Point _roiAreaEndPoint;

        #endregion

        #region Methods

        /// <summary>
        /// Handlers are first detached from the previous template's parts, so a template change
        /// leaves no duplicate subscriptions and the old elements stop driving this control; each
        /// new part is then looked up by name and hooked only when it exists with the expected
        /// type.
        /// </summary>
        public override void OnApplyTemplate()
        {
            if (_image != null)
            {
                _image.SizeChanged -= ImageOnSizeChanged;
                _image = null;
            }

            if (_roiLeftTopThumb != null)
            {
                _roiLeftTopThumb.DragStarted -= RoiLeftTopThumbOnDragStarted;
                _roiLeftTopThumb.DragDelta -= RoiLeftTopThumbOnDragDelta;
                _roiLeftTopThumb.DragCompleted -= RoiLeftTopThumbOnDragCompleted;
                _roiLeftTopThumb = null;
            }

            if (_roiTopThumb != null)
            {
                _roiTopThumb.DragStarted -= RoiTopThumbOnDragStarted;
                _roiTopThumb.DragDelta -= RoiTopThumbOnDragDelta;
                _roiTopThumb.DragCompleted -= RoiTopThumbOnDragCompleted;
                _roiTopThumb = null;
            }

            if (_roiRightTopThumb != null)
            {
                _roiRightTopThumb.DragStarted -= RoiRightTopThumbOnDragStarted;
                _roiRightTopThumb.DragDelta -= RoiRightTopThumbOnDragDelta;
                _roiRightTopThumb.DragCompleted -= RoiRightTopThumbOnDragCompleted;
                _roiRightTopThumb = null;
            }

            if (_roiLeftThumb != null)
            {
                _roiLeftThumb.DragStarted -= RoiLeftThumbOnDragStarted;
                _roiLeftThumb.DragDelta -= RoiLeftThumbOnDragDelta;
                _roiLeftThumb.DragCompleted -= RoiLeftThumbOnDragCompleted;
                _roiLeftThumb = null;
            }

            if (_roiCenterThumb != null)
            {
                _roiCenterThumb.DragStarted -= RoiCenterThumbOnDragStarted;
                _roiCenterThumb.DragDelta -= RoiCenterThumbOnDragDelta;
                _roiCenterThumb.DragCompleted -= RoiCenterThumbOnDragCompleted;
                _roiCenterThumb = null;
            }

            if (_roiRightThumb != null)
            {
                _roiRightThumb.DragStarted -= RoiRightThumbOnDragStarted;
                _roiRightThumb.DragDelta -= RoiRightThumbOnDragDelta;
                _roiRightThumb.DragCompleted -= RoiRightThumbOnDragCompleted;
                _roiRightThumb = null;
            }

            if (_roiLeftBottomThumb != null)
            {
                _roiLeftBottomThumb.DragStarted -= RoiLeftBottomThumbOnDragStarted;
                _roiLeftBottomThumb.DragDelta -= RoiLeftBottomThumbOnDragDelta;
                _roiLeftBottomThumb.DragCompleted -= RoiLeftBottomThumbOnDragCompleted;
                _roiLeftBottomThumb = null;
            }

            if (_roiBottomThumb != null)
            {
                _roiBottomThumb.DragStarted -= RoiBottomThumbOnDragStarted;
                _roiBottomThumb.DragDelta -= RoiBottomThumbOnDragDelta;
                _roiBottomThumb.DragCompleted -= RoiBottomThumbOnDragCompleted;
                _roiBottomThumb = null;
            }

            if (_roiRightBottomThumb != null)
            {
                _roiRightBottomThumb.DragStarted -= RoiRightBottomThumbOnDragStarted;
                _roiRightBottomThumb.DragDelta -= RoiRightBottomThumbOnDragDelta;
                _roiRightBottomThumb.DragCompleted -= RoiRightBottomThumbOnDragCompleted;
                _roiRightBottomThumb = null;
            }

            base.OnApplyTemplate();

            // The scale is not recomputed from this Image until it raises SizeChanged.
            _image = GetTemplateChild("_image") as Image;
            if (_image != null)
            {
                _image.SizeChanged += ImageOnSizeChanged;
            }

            _roiLeftTopThumb = GetTemplateChild("_roiLeftTopThumb") as Thumb;
            if (_roiLeftTopThumb != null)
            {
                _roiLeftTopThumb.DragStarted += RoiLeftTopThumbOnDragStarted;
                _roiLeftTopThumb.DragDelta += RoiLeftTopThumbOnDragDelta;
                _roiLeftTopThumb.DragCompleted += RoiLeftTopThumbOnDragCompleted;
            }

            _roiTopThumb = GetTemplateChild("_roiTopThumb") as Thumb;
            if (_roiTopThumb != null)
            {
                _roiTopThumb.DragStarted += RoiTopThumbOnDragStarted;
                _roiTopThumb.DragDelta += RoiTopThumbOnDragDelta;
                _roiTopThumb.DragCompleted += RoiTopThumbOnDragCompleted;
            }

            _roiRightTopThumb = GetTemplateChild("_roiRightTopThumb") as Thumb;
            if (_roiRightTopThumb != null)
            {
                _roiRightTopThumb.DragStarted += RoiRightTopThumbOnDragStarted;
                _roiRightTopThumb.DragDelta += RoiRightTopThumbOnDragDelta;
                _roiRightTopThumb.DragCompleted += RoiRightTopThumbOnDragCompleted;
            }

            _roiLeftThumb = GetTemplateChild("_roiLeftThumb") as Thumb;
            if (_roiLeftThumb != null)
            {
                _roiLeftThumb.DragStarted += RoiLeftThumbOnDragStarted;
                _roiLeftThumb.DragDelta += RoiLeftThumbOnDragDelta;
                _roiLeftThumb.DragCompleted += RoiLeftThumbOnDragCompleted;
            }

            _roiCenterThumb = GetTemplateChild("_roiCenterThumb") as Thumb;
            if (_roiCenterThumb != null)
            {
                _roiCenterThumb.DragStarted += RoiCenterThumbOnDragStarted;
                _roiCenterThumb.DragDelta += RoiCenterThumbOnDragDelta;
                _roiCenterThumb.DragCompleted += RoiCenterThumbOnDragCompleted;
            }

            _roiRightThumb = GetTemplateChild("_roiRightThumb") as Thumb;
            if (_roiRightThumb != null)
            {
                _roiRightThumb.DragStarted += RoiRightThumbOnDragStarted;
                _roiRightThumb.DragDelta += RoiRightThumbOnDragDelta;
                _roiRightThumb.DragCompleted += RoiRightThumbOnDragCompleted;
            }

            _roiLeftBottomThumb = GetTemplateChild("_roiLeftBottomThumb") as Thumb;
            if (_roiLeftBottomThumb != null)
            {
                _roiLeftBottomThumb.DragStarted += RoiLeftBottomThumbOnDragStarted;
                _roiLeftBottomThumb.DragDelta += RoiLeftBottomThumbOnDragDelta;
                _roiLeftBottomThumb.DragCompleted += RoiLeftBottomThumbOnDragCompleted;
            }

            _roiBottomThumb = GetTemplateChild("_roiBottomThumb") as Thumb;
            if (_roiBottomThumb != null)
            {
                _roiBottomThumb.DragStarted += RoiBottomThumbOnDragStarted;
                _roiBottomThumb.DragDelta += RoiBottomThumbOnDragDelta;
                _roiBottomThumb.DragCompleted += RoiBottomThumbOnDragCompleted;
            }

            _roiRightBottomThumb = GetTemplateChild("_roiRightBottomThumb") as Thumb;
            if (_roiRightBottomThumb != null)
            {
                _roiRightBottomThumb.DragStarted += RoiRightBottomThumbOnDragStarted;
                _roiRightBottomThumb.DragDelta += RoiRightBottomThumbOnDragDelta;
                _roiRightBottomThumb.DragCompleted += RoiRightBottomThumbOnDragCompleted;
            }
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Each static callback casts d to this type and forwards typed old and new values to an
        /// instance handler; if d is of another type the change is ignored.
        /// </summary>
        private static void OnImageSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sender = d as ImageRoiEditor;
            if (sender != null)
            {
                sender.OnImageSourceChanged(e.OldValue as BitmapSource, e.NewValue as BitmapSource);
            }
        }

        private static void OnRoiPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sender = d as ImageRoiEditor;
            if (sender != null)
            {
                sender.OnRoiChanged((Rect)e.OldValue, (Rect)e.NewValue);
            }
        }

        private static void OnIsRoiVisiblePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sender = d as ImageRoiEditor;
            if (sender != null)
            {
                sender.OnIsRoiVisibleChanged((bool)e.OldValue, (bool)e.NewValue);
            }
        }

        /// <summary>
        /// A new bitmap changes the pixel size, so the scale and every display value are
        /// recomputed.
        /// </summary>
        private void OnImageSourceChanged(BitmapSource oldImageSource, BitmapSource newImageSource)
        {
            UpdateScale();
        }

        /// <summary>
        /// Roi is the source of the ActualRoi values, so each change republishes them at the
        /// current scale.
        /// </summary>
        private void OnRoiChanged(Rect oldRoi, Rect newRoi)
        {
            UpdateActualRoi();
        }

        private void OnIsRoiVisibleChanged(bool oldIsRoiVisible, bool newIsRoiVisible)
        {
        }

        /// <summary>
        /// Resizing the Image changes the fitted scale even when the bitmap stays the same.
        /// </summary>
        private void ImageOnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateScale();
        }

        /// <summary>
        /// Every DragStarted handler does the same: snapshot Roi and its two corners. The delta
        /// handler then moves the running corners, and the completion handler works only from the
        /// snapshot.
        /// </summary>
        private void RoiLeftTopThumbOnDragStarted(object sender, DragStartedEventArgs e)
        {
            _roiAreaRectangle = Roi;
            _roiAreaStartPoint = new Point(_roiAreaRectangle.Left, _roiAreaRectangle.Top);
            _roiAreaEndPoint = new Point(_roiAreaRectangle.Right, _roiAreaRectangle.Bottom);
        }

        /// <summary>
        /// Adds the change in pixels to the start corner, then clamps X and Y to at least 0 and at
        /// most 100 / _scale short of the fixed end corner. Example at scale 0.5 with the end at
        /// (1000, 800): a drag of 50 units to the left moves X by 100 pixels, and X can go no
        /// further right than 800.
        /// </summary>
        private void RoiLeftTopThumbOnDragDelta(object sender, DragDeltaEventArgs e)
        {
            _roiAreaStartPoint.X += e.HorizontalChange / _scale;
            _roiAreaStartPoint.Y += e.VerticalChange / _scale;
            // Only the Rect is clamped; the running start point keeps accumulating unclamped, so
            // after overshooting an edge the pointer must travel back past it before the region
            // moves again.
            Roi = new Rect(
                new Point(
                    Math.Min(Math.Max(_roiAreaStartPoint.X, 0), _roiAreaEndPoint.X - 100d / _scale),
                    Math.Min(Math.Max(_roiAreaStartPoint.Y, 0), _roiAreaEndPoint.Y - 100d / _scale)),
                _roiAreaEndPoint);
        }

        /// <summary>
        /// Width and height shrink by the change, stay at least 100 / _scale and at most the
        /// distance from 0 to the fixed right and bottom edges; then X and Y are clamped to 0 and
        /// so that the right and bottom edges do not pass their start positions.
        /// </summary>
        private void RoiLeftTopThumbOnDragCompleted(object sender, DragCompletedEventArgs e)
        {
            _roiAreaRectangle.Width = Math.Min(Math.Max(_roiAreaRectangle.Width - e.HorizontalChange / _scale,
                100d / _scale), _roiAreaEndPoint.X);
            _roiAreaRectangle.Height = Math.Min(Math.Max(_roiAreaRectangle.Height - e.VerticalChange / _scale,
                100d / _scale), _roiAreaEndPoint.Y);
            // Example at scale 1, snapshot X 200 and width 600 (right edge 800), change +550:
            // width becomes max(50, 100) = 100 and X becomes min(750, 800 - 100) = 700, so the
            // right edge stays at 800.
            _roiAreaRectangle.X = Math.Min(Math.Max(_roiAreaRectangle.X + e.HorizontalChange / _scale, 0),
                _roiAreaEndPoint.X - _roiAreaRectangle.Width);
            _roiAreaRectangle.Y = Math.Min(Math.Max(_roiAreaRectangle.Y + e.VerticalChange / _scale, 0),
                _roiAreaEndPoint.Y - _roiAreaRectangle.Height);
            Roi = _roiAreaRectangle;
        }

        private void RoiTopThumbOnDragStarted(object sender, DragStartedEventArgs e)
        {
            _roiAreaRectangle = Roi;
            _roiAreaStartPoint = new Point(_roiAreaRectangle.Left, _roiAreaRectangle.Top);
            _roiAreaEndPoint = new Point(_roiAreaRectangle.Right, _roiAreaRectangle.Bottom);
        }

        /// <summary>
        /// Moves only the top edge: Y is clamped between 0 and 100 / _scale above the bottom, while
        /// X and the bottom-right corner keep their start values.
        /// </summary>
        private void RoiTopThumbOnDragDelta(object sender, DragDeltaEventArgs e)
        {
            _roiAreaStartPoint.Y += e.VerticalChange / _scale;
            Roi = new Rect(
                new Point(_roiAreaStartPoint.X,
                    Math.Min(Math.Max(_roiAreaStartPoint.Y, 0), _roiAreaEndPoint.Y - 100d / _scale)),
                _roiAreaEndPoint);
        }

        /// <summary>
        /// Recomputes height and then Y from the snapshot, using the same vertical rule as the
        /// top-left completion; X and width are left as captured.
        /// </summary>
        private void RoiTopThumbOnDragCompleted(object sender, DragCompletedEventArgs e)
        {
            _roiAreaRectangle.Height = Math.Min(Math.Max(_roiAreaRectangle.Height - e.VerticalChange / _scale,
                100d / _scale), _roiAreaEndPoint.Y);
            _roiAreaRectangle.Y = Math.Min(Math.Max(_roiAreaRectangle.Y + e.VerticalChange / _scale, 0),
                _roiAreaEndPoint.Y - _roiAreaRectangle.Height);
            Roi = _roiAreaRectangle;
        }

        private void RoiRightTopThumbOnDragStarted(object sender, DragStartedEventArgs e)
        {
            _roiAreaRectangle = Roi;
            _roiAreaStartPoint = new Point(_roiAreaRectangle.Left, _roiAreaRectangle.Top);
            _roiAreaEndPoint = new Point(_roiAreaRectangle.Right, _roiAreaRectangle.Bottom);
        }

        /// <summary>
        /// Moves the start corner's Y and the end corner's X. The right edge is clamped between 100
        /// / _scale right of the left edge and the bitmap width; the top follows the top-edge rule.
        /// </summary>
        private void RoiRightTopThumbOnDragDelta(object sender, DragDeltaEventArgs e)
        {
            _roiAreaStartPoint.Y += e.VerticalChange / _scale;
            _roiAreaEndPoint.X += e.HorizontalChange / _scale;
            Roi = new Rect(
                new Point(_roiAreaStartPoint.X,
                    Math.Min(Math.Max(_roiAreaStartPoint.Y, 0), _roiAreaEndPoint.Y - 100d / _scale)),
                new Point(
                    Math.Min(Math.Max(_roiAreaEndPoint.X, _roiAreaStartPoint.X + 100d / _scale),
                        _imageSize.Width), _roiAreaEndPoint.Y));
        }

        private void RoiRightTopThumbOnDragCompleted(object sender, DragCompletedEventArgs e)
        {
            // Width grows with the change, stays at least 100 / _scale and at most the room from X
            // to the bitmap's right edge; if X already lies past that edge the cap is 0 and the
            // width becomes 0. Height and Y follow the top-edge rule.
            _roiAreaRectangle.Width = Math.Min(Math.Max(_roiAreaRectangle.Width + e.HorizontalChange / _scale,
                100d / _scale), Math.Max(_imageSize.Width - _roiAreaRectangle.X, 0));
            _roiAreaRectangle.Height = Math.Min(Math.Max(_roiAreaRectangle.Height - e.VerticalChange / _scale,
                100d / _scale), _roiAreaEndPoint.Y);
            _roiAreaRectangle.Y = Math.Min(Math.Max(_roiAreaRectangle.Y + e.VerticalChange / _scale, 0),
                _roiAreaEndPoint.Y - _roiAreaRectangle.Height);
            Roi = _roiAreaRectangle;
        }

        private void RoiLeftThumbOnDragStarted(object sender, DragStartedEventArgs e)
        {
            _roiAreaRectangle = Roi;
            _roiAreaStartPoint = new Point(_roiAreaRectangle.Left, _roiAreaRectangle.Top);
            _roiAreaEndPoint = new Point(_roiAreaRectangle.Right, _roiAreaRectangle.Bottom);
        }

        /// <summary>
        /// Moves only the left edge: X is clamped between 0 and 100 / _scale left of the right
        /// edge, while Y and the bottom-right corner stay fixed.
        /// </summary>
        private void RoiLeftThumbOnDragDelta(object sender, DragDeltaEventArgs e)
        {
            _roiAreaStartPoint.X += e.HorizontalChange / _scale;
            Roi = new Rect(
                new Point(
                    Math.Min(Math.Max(_roiAreaStartPoint.X, 0), _roiAreaEndPoint.X - 100d / _scale),
                    _roiAreaStartPoint.Y), _roiAreaEndPoint);
        }

        /// <summary>
        /// Same horizontal rule as the top-left completion: shrink the width by the change within
        /// 100 / _scale and the fixed right edge, then place X so the right edge does not move past
        /// its start.
        /// </summary>
        private void RoiLeftThumbOnDragCompleted(object sender, DragCompletedEventArgs e)
        {
            _roiAreaRectangle.Width = Math.Min(Math.Max(_roiAreaRectangle.Width - e.HorizontalChange / _scale,
                100d / _scale), _roiAreaEndPoint.X);
            _roiAreaRectangle.X = Math.Min(Math.Max(_roiAreaRectangle.X + e.HorizontalChange / _scale, 0),
                _roiAreaEndPoint.X - _roiAreaRectangle.Width);
            Roi = _roiAreaRectangle;
        }

        private void RoiCenterThumbOnDragStarted(object sender, DragStartedEventArgs e)
        {
            _roiAreaRectangle = Roi;
            _roiAreaStartPoint = new Point(_roiAreaRectangle.Left, _roiAreaRectangle.Top);
            _roiAreaEndPoint = new Point(_roiAreaRectangle.Right, _roiAreaRectangle.Bottom);
        }

        /// <summary>
        /// Shifts both corners by the same pixel amount. The start corner is clamped so the region,
        /// at its snapshot size, fits inside the bitmap; the end corner is clamped between the
        /// snapshot size and the bitmap size.
        /// </summary>
        private void RoiCenterThumbOnDragDelta(object sender, DragDeltaEventArgs e)
        {
            _roiAreaStartPoint.X += e.HorizontalChange / _scale;
            _roiAreaStartPoint.Y += e.VerticalChange / _scale;
            _roiAreaEndPoint.X += e.HorizontalChange / _scale;
            _roiAreaEndPoint.Y += e.VerticalChange / _scale;
            // Example: bitmap 1000 wide, snapshot X 600 and width 300, scale 1, change +200: start
            // X is min(800, 700) = 700 and end X is min(max(1100, 300), 1000) = 1000, so the width
            // stays 300 against the edge.
            Roi = new Rect(
                new Point(
                    Math.Min(Math.Max(_roiAreaStartPoint.X, 0),
                        _imageSize.Width - _roiAreaRectangle.Width),
                    Math.Min(Math.Max(_roiAreaStartPoint.Y, 0),
                        _imageSize.Height - _roiAreaRectangle.Height)),
                new Point(Math.Min(Math.Max(_roiAreaEndPoint.X, _roiAreaRectangle.Width), _imageSize.Width),
                    Math.Min(Math.Max(_roiAreaEndPoint.Y, _roiAreaRectangle.Height), _imageSize.Height)));
        }

        /// <summary>
        /// Shifts the snapshot by the change and clamps X and Y between 0 and the bitmap's far
        /// edges minus the region's size, so the size itself never changes.
        /// </summary>
        private void RoiCenterThumbOnDragCompleted(object sender, DragCompletedEventArgs e)
        {
            _roiAreaRectangle.X = Math.Min(Math.Max(_roiAreaRectangle.X + e.HorizontalChange / _scale, 0),
                _imageSize.Width - _roiAreaRectangle.Width);
            _roiAreaRectangle.Y = Math.Min(Math.Max(_roiAreaRectangle.Y + e.VerticalChange / _scale, 0),
                _imageSize.Height - _roiAreaRectangle.Height);
            Roi = _roiAreaRectangle;
        }

        private void RoiRightThumbOnDragStarted(object sender, DragStartedEventArgs e)
        {
            _roiAreaRectangle = Roi;
            _roiAreaStartPoint = new Point(_roiAreaRectangle.Left, _roiAreaRectangle.Top);
            _roiAreaEndPoint = new Point(_roiAreaRectangle.Right, _roiAreaRectangle.Bottom);
        }

        /// <summary>
        /// Moves only the right edge, clamped between 100 / _scale right of the left edge and the
        /// bitmap width; the top-left corner and the bottom stay fixed.
        /// </summary>
        private void RoiRightThumbOnDragDelta(object sender, DragDeltaEventArgs e)
        {
            _roiAreaEndPoint.X += e.HorizontalChange / _scale;
            Roi = new Rect(_roiAreaStartPoint,
                new Point(
                    Math.Min(Math.Max(_roiAreaEndPoint.X, _roiAreaStartPoint.X + 100d / _scale),
                        _imageSize.Width), _roiAreaEndPoint.Y));
        }

        /// <summary>
        /// The width is capped at the room between X and the picture's right edge.
        /// </summary>
        private void RoiRightThumbOnDragCompleted(object sender, DragCompletedEventArgs e)
        {
            // Width grows with the change but not below 100 / _scale, and X does not move. Example
            // at scale 2 with width 300 and a change of +40: 300 + 20 = 320, kept if X + 320 fits
            // within the bitmap.
            _roiAreaRectangle.Width = Math.Min(Math.Max(_roiAreaRectangle.Width + e.HorizontalChange / _scale,
                100d / _scale), Math.Max(_imageSize.Width - _roiAreaRectangle.X, 0));
            Roi = _roiAreaRectangle;
        }

        private void RoiLeftBottomThumbOnDragStarted(object sender, DragStartedEventArgs e)
        {
            _roiAreaRectangle = Roi;
            _roiAreaStartPoint = new Point(_roiAreaRectangle.Left, _roiAreaRectangle.Top);
            _roiAreaEndPoint = new Point(_roiAreaRectangle.Right, _roiAreaRectangle.Bottom);
        }

        /// <summary>
        /// Moves the start X and the end Y: the left edge follows the left-edge rule, and the
        /// bottom is clamped between 100 / _scale below the top and the bitmap height.
        /// </summary>
        private void RoiLeftBottomThumbOnDragDelta(object sender, DragDeltaEventArgs e)
        {
            _roiAreaStartPoint.X += e.HorizontalChange / _scale;
            _roiAreaEndPoint.Y += e.VerticalChange / _scale;
            Roi = new Rect(
                new Point(
                    Math.Min(Math.Max(_roiAreaStartPoint.X, 0), _roiAreaEndPoint.X - 100d / _scale),
                    _roiAreaStartPoint.Y),
                new Point(
                    _roiAreaEndPoint.X,
                    Math.Min(Math.Max(_roiAreaEndPoint.Y, _roiAreaStartPoint.Y + 100d / _scale),
                        _imageSize.Height)));
        }

        /// <summary>
        /// Width and X follow the left-edge completion; height grows with the change, stays at
        /// least 100 / _scale and at most the room from Y to the bitmap's bottom, floored at 0.
        /// </summary>
        private void RoiLeftBottomThumbOnDragCompleted(object sender, DragCompletedEventArgs e)
        {
            _roiAreaRectangle.Width = Math.Min(Math.Max(_roiAreaRectangle.Width - e.HorizontalChange / _scale,
                100d / _scale), _roiAreaEndPoint.X);
            _roiAreaRectangle.Height = Math.Min(Math.Max(_roiAreaRectangle.Height + e.VerticalChange / _scale,
                100d / _scale), Math.Max(_imageSize.Height - _roiAreaRectangle.Y, 0));
            _roiAreaRectangle.X = Math.Min(Math.Max(_roiAreaRectangle.X + e.HorizontalChange / _scale, 0),
                _roiAreaEndPoint.X - _roiAreaRectangle.Width);
            Roi = _roiAreaRectangle;
        }

        private void RoiBottomThumbOnDragStarted(object sender, DragStartedEventArgs e)
        {
            _roiAreaRectangle = Roi;
            _roiAreaStartPoint = new Point(_roiAreaRectangle.Left, _roiAreaRectangle.Top);
            _roiAreaEndPoint = new Point(_roiAreaRectangle.Right, _roiAreaRectangle.Bottom);
        }

        /// <summary>
        /// Moves only the bottom edge, clamped between 100 / _scale below the top and the bitmap
        /// height.
        /// </summary>
        private void RoiBottomThumbOnDragDelta(object sender, DragDeltaEventArgs e)
        {
            _roiAreaEndPoint.Y += e.VerticalChange / _scale;
            Roi = new Rect(_roiAreaStartPoint,
                new Point(_roiAreaEndPoint.X,
                    Math.Min(Math.Max(_roiAreaEndPoint.Y, _roiAreaStartPoint.Y + 100d / _scale),
                        _imageSize.Height)));
        }

        private void RoiBottomThumbOnDragCompleted(object sender, DragCompletedEventArgs e)
        {
            // Height grows with the change, within 100 / _scale and the room from Y to the
            // bitmap's bottom; Y itself does not move.
            _roiAreaRectangle.Height = Math.Min(Math.Max(_roiAreaRectangle.Height + e.VerticalChange / _scale,
                100d / _scale), Math.Max(_imageSize.Height - _roiAreaRectangle.Y, 0));
            Roi = _roiAreaRectangle;
        }

        private void RoiRightBottomThumbOnDragStarted(object sender, DragStartedEventArgs e)
        {
            _roiAreaRectangle = Roi;
            _roiAreaStartPoint = new Point(_roiAreaRectangle.Left, _roiAreaRectangle.Top);
            _roiAreaEndPoint = new Point(_roiAreaRectangle.Right, _roiAreaRectangle.Bottom);
        }

        private void RoiRightBottomThumbOnDragDelta(object sender, DragDeltaEventArgs e)
        {
            // Moves only the end corner; each axis is clamped between 100 / _scale past the fixed
            // start corner and the bitmap's size on that axis.
            _roiAreaEndPoint.X += e.HorizontalChange / _scale;
            _roiAreaEndPoint.Y += e.VerticalChange / _scale;
            Roi = new Rect(_roiAreaStartPoint,
                new Point(
                    Math.Min(Math.Max(_roiAreaEndPoint.X, _roiAreaStartPoint.X + 100d / _scale),
                        _imageSize.Width),
                    Math.Min(Math.Max(_roiAreaEndPoint.Y, _roiAreaStartPoint.Y + 100d / _scale),
                        _imageSize.Height)));
        }

        private void RoiRightBottomThumbOnDragCompleted(object sender, DragCompletedEventArgs e)
        {
            // Applies the right-edge and bottom-edge completion rules together, leaving X and Y as
            // captured.
            _roiAreaRectangle.Width = Math.Min(Math.Max(_roiAreaRectangle.Width + e.HorizontalChange / _scale,
                100d / _scale), Math.Max(_imageSize.Width - _roiAreaRectangle.X, 0));
            _roiAreaRectangle.Height = Math.Min(Math.Max(_roiAreaRectangle.Height + e.VerticalChange / _scale,
                100d / _scale), Math.Max(_imageSize.Height - _roiAreaRectangle.Y, 0));
            Roi = _roiAreaRectangle;
        }

        /// <summary>
        /// Recomputes the bitmap pixel size and the fit scale, then republishes every display
        /// value. It runs both when ImageSource changes and when the Image resizes, so each call
        /// sees both current inputs.
        /// </summary>
        private void UpdateScale()
        {
            if (ImageSource != null)
            {
                _imageSize = new Size(ImageSource.PixelWidth, ImageSource.PixelHeight);
            }
            else
            {
                _imageSize = new Size();
            }

            if (_image != null && ImageSource != null)
            {
                // The scale is the smaller of the two axis ratios, so the whole bitmap fits inside
                // the Image's box. Example: a 2000 by 1000 bitmap in an 800 by 600 Image gives
                // ratios 0.4 and 0.6, scale 0.4, and a shown size of 800 by 400.
                var ratio = new Size(_image.ActualWidth / _imageSize.Width, _image.ActualHeight / _imageSize.Height);
                _scale = ratio.Width <= ratio.Height ? ratio.Width : ratio.Height;
                ActualImageWidth = _scale * _imageSize.Width;
                ActualImageHeight = _scale * _imageSize.Height;
            }
            else
            {
                // With no Image in the template, or no picture, there is no layout to measure, so
                // the scale falls back to 1 and the shown size is reported as zero.
                _scale = 1;
                ActualImageWidth = 0;
                ActualImageHeight = 0;
            }

            // Roi itself is unchanged, but its display values depend on the new scale.
            UpdateActualRoi();
        }

        /// <summary>
        /// Maps Roi from pixels to display units with the current scale. Example at scale 0.4: Roi
        /// (500, 250, 1000, 500) gives ActualRoiX 200, ActualRoiY 100, ActualRoiWidth 400 and
        /// ActualRoiHeight 200.
        /// </summary>
        private void UpdateActualRoi()
        {
            ActualRoiX = _scale * Roi.Left;
            ActualRoiY = _scale * Roi.Top;
            ActualRoiWidth = _scale * Roi.Width;
            ActualRoiHeight = _scale * Roi.Height;
        }

        #endregion
    }
}
