/*
 * Fades the associated element out after a quiet period with no mouse movement, and fades it back
 * in as soon as the mouse moves anywhere inside the topmost element above it. The constructor
 * builds a Hide and a Show visual state, each a storyboard animating Opacity, plus a one-shot
 * timer. OnAttached adds the states to the element, points the animations at it, hooks
 * PreviewMouseMove on the root and starts the timer. Each mouse move shows the element and
 * restarts the countdown, unless IsMouseOnControl, set by AutoHideStopperBehavior, holds it
 * visible. When the timer fires, the element goes to Hide.
 */
using System;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Microsoft.Xaml.Behaviors;

namespace Gazette.Windows.Xaml.Behaviors
{
    public class AutoHideBehavior : Behavior<FrameworkElement>
    {
        /// <summary>
        /// Delay in milliseconds before hiding, copied into Timer.Interval; the default of 1000
        /// hides the element after one second without movement.
        /// </summary>
        public static readonly DependencyProperty IntervalProperty = DependencyProperty.Register(
            "Interval",
            typeof(double),
            typeof(AutoHideBehavior),
            new PropertyMetadata(1000.0, OnIntervalPropertyChanged));

        /// <summary>
        /// Length of both fades; the default is one second.
        /// </summary>
        public static readonly DependencyProperty AnimationDurationProperty = DependencyProperty.Register(
            "AnimationDuration",
            typeof(Duration),
            typeof(AutoHideBehavior),
            new PropertyMetadata(((Duration)TimeSpan.FromSeconds(1)), OnAnimationDurationPropertyChanged));

        /// <summary>
        /// Opacity the element fades to when hidden; the default of 0.0 makes it fully transparent.
        /// </summary>
        public static readonly DependencyProperty HideOpacityProperty = DependencyProperty.Register(
            "HideOpacity",
            typeof(double),
            typeof(AutoHideBehavior),
            new PropertyMetadata(0.0, OnHideOpacityPropertyChanged));

        /// <summary>
        /// Opacity the element returns to when shown; the default is 1.0.
        /// </summary>
        public static readonly DependencyProperty ShowOpacityProperty = DependencyProperty.Register(
            "ShowOpacity",
            typeof(double),
            typeof(AutoHideBehavior),
            new PropertyMetadata(1.0, OnShowOpacityPropertyChanged));

        public AutoHideBehavior()
        {
            // The animations start from the property defaults; later property changes reach them
            // through the change callbacks. Only To is set, so each fade starts from the current
            // opacity, and a show that interrupts a hide resumes from the partial value.
            HideAnimation = new DoubleAnimation(HideOpacity, AnimationDuration);
            Storyboard.SetTargetProperty(HideAnimation, new PropertyPath(nameof(UIElement.Opacity)));

            var hideStoryboard = new Storyboard();
            hideStoryboard.Children.Add(HideAnimation);

            var hideState = new VisualState
            {
                Name = "Hide",
                Storyboard = hideStoryboard,
            };

            ShowAnimation = new DoubleAnimation(ShowOpacity, AnimationDuration);
            Storyboard.SetTargetProperty(ShowAnimation, new PropertyPath(nameof(UIElement.Opacity)));

            var showStoryboard = new Storyboard();
            showStoryboard.Children.Add(ShowAnimation);

            var showState = new VisualState
            {
                Name = "Show",
                Storyboard = showStoryboard,
            };

            // Both states sit in one group, so entering one leaves the other.
            VisualStateGroup = new VisualStateGroup();
            VisualStateGroup.States.Add(hideState);
            VisualStateGroup.States.Add(showState);

            // With AutoReset false, the timer fires once per Start; each mouse move starts it
            // again.
            Timer = new Timer
            {
                AutoReset = false,
                Interval = Interval,
            };
            // Elapsed runs on a thread-pool thread, so the state change is queued to the
            // behavior's dispatcher. The null check covers the behavior being detached before the
            // queued call runs.
            Timer.Elapsed += (sender, e) =>
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (AssociatedObject != null)
                    {
                        // GoToElementState is used because the group sits on the element itself,
                        // not in a control template. Passing false skips transitions, but the
                        // storyboard still fades over AnimationDuration.
                        VisualStateManager.GoToElementState(AssociatedObject, "Hide", false);
                    }
                }));
            };
        }

        #region IProperty<double> Interval

        public double Interval
        {
            get => (double)GetValue(IntervalProperty);
            set => SetValue(IntervalProperty, value);
        }

        #endregion // IProperty<double> Interval

        #region IProperty<Duration> AnimationDuration

        public Duration AnimationDuration
        {
            get => (Duration)GetValue(AnimationDurationProperty);
            set => SetValue(AnimationDurationProperty, value);
        }

        #endregion // IProperty<Duration> AnimationDuration

        #region IProperty<double> HideOpacity

        public double HideOpacity
        {
            get => (double)GetValue(HideOpacityProperty);
            set => SetValue(HideOpacityProperty, value);
        }

        #endregion // IProperty<double> HideOpacity

        #region IProperty<double> ShowOpacity

        public double ShowOpacity
        {
            get => (double)GetValue(ShowOpacityProperty);
            set => SetValue(ShowOpacityProperty, value);
        }

        #endregion // IProperty<double> ShowOpacity

        #region IProperty<FrameworkElement> RootElement

        /// <summary>
        /// Kept so that OnDetaching unhooks the same element that OnAttached hooked.
        /// </summary>
        private FrameworkElement RootElement { get; set; }

        #endregion

        private VisualStateGroup VisualStateGroup { get; }

        private DoubleAnimation HideAnimation { get; }

        private DoubleAnimation ShowAnimation { get; }

        #region IProperty<bool> IsMouseOnControl

        /// <summary>
        /// Set by AutoHideStopperBehavior while the mouse is over a stopper element; while it is
        /// true, mouse moves show the element without restarting the countdown.
        /// </summary>
        internal bool IsMouseOnControl { get; set; }

        #endregion // IProperty<bool> IsMouseOnControl

        #region IProperty<Timer> Timer

        private Timer Timer { get; }

        #endregion // IProperty<Timer> Timer

        #region /* ChIntervalProperty */

        private static void OnIntervalPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is AutoHideBehavior own)
            {
                own.OnIntervalChanged((double)e.OldValue, (double)e.NewValue);
            }
        }

        #endregion // /* ChIntervalProperty */

        #region /* ChAnimationDurationProperty */

        private static void OnAnimationDurationPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is AutoHideBehavior own)
            {
                own.OnAnimationDurationChanged((Duration)e.OldValue, (Duration)e.NewValue);
            }
        }

        #endregion // /* ChAnimationDurationProperty */

        #region /* ChHideOpacityProperty */

        private static void OnHideOpacityPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is AutoHideBehavior own)
            {
                own.OnHideOpacityChanged((double)e.OldValue, (double)e.NewValue);
            }
        }

        #endregion // /* ChHideOpacityProperty */

        #region /* ChShowOpacityProperty */

        private static void OnShowOpacityPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is AutoHideBehavior own)
            {
                own.OnShowOpacityChanged((double)e.OldValue, (double)e.NewValue);
            }
        }

        #endregion // /* ChShowOpacityProperty */

        #region Behavior<T>

        protected override void OnAttached()
        {
            base.OnAttached();

            // WindowのRootElementを取得する。
            RootElement = AssociatedObject;
            while (true)
            {
                // Climbs the logical Parent chain to the topmost FrameworkElement. An element not
                // yet placed in a tree becomes its own root, and then only moves over that element
                // count.
                if (RootElement.Parent is FrameworkElement parent)
                {
                    RootElement = parent;
                    continue;
                }
                break;
            }

            // RootElementにイベントを設定する。
            if (RootElement != null)
            {
                RootElement.PreviewMouseMove += RootElementOnPreviewMouseMove;
            }

            // Targets are set here because the animations are built before any element exists.
            if (AssociatedObject != null)
            {
                // アニメーションを設定する。
                Storyboard.SetTarget(HideAnimation, AssociatedObject);
                Storyboard.SetTarget(ShowAnimation, AssociatedObject);

                // AssociatedObjectにVisualStateGroupを設定する。
                VisualStateManager
                    .GetVisualStateGroups(AssociatedObject)
                    .Add(VisualStateGroup);
            }

            // マウスがタイマーを止めているコントロール上に無いため、リセットする。
            IsMouseOnControl = false;
            // Starting the countdown here hides the element after Interval even if the mouse never
            // moves.
            Timer.Start();
        }

        protected override void OnDetaching()
        {
            // Undoes what OnAttached added to the element, so it no longer carries these states or
            // animation targets.
            if (AssociatedObject != null)
            {
                // AssociatedObjectのVisualStateGroupsから削除する。
                VisualStateManager
                    .GetVisualStateGroups(AssociatedObject)
                    .Remove(VisualStateGroup);

                // アニメーションの設定を解除する。
                Storyboard.SetTarget(HideAnimation, null);
                Storyboard.SetTarget(ShowAnimation, null);
            }

            if (RootElement != null)
            {
                RootElement.PreviewMouseMove -= RootElementOnPreviewMouseMove;
                RootElement = null;
            }

            base.OnDetaching();
        }

        #endregion // Behavior<T>

        private void OnIntervalChanged(double oldValue, double newValue)
        {
            // System.Timers.Timer rejects an interval of zero or less, so Interval must stay
            // positive.
            Timer.Interval = newValue;
        }

        private void OnAnimationDurationChanged(Duration oldValue, Duration newValue)
        {
            HideAnimation.Duration = newValue;
            ShowAnimation.Duration = newValue;
        }

        private void OnHideOpacityChanged(double oldValue, double newValue)
        {
            HideAnimation.To = newValue;
        }

        private void OnShowOpacityChanged(double oldValue, double newValue)
        {
            ShowAnimation.To = newValue;
        }

        /// <summary>
        /// Every move inside the root shows the element and restarts the countdown. With Interval
        /// at 1000 and a move every 500 ms, Stop and Start reset the timer each time and Hide never
        /// runs; one second after the last move, the element fades out.
        /// </summary>
        private void RootElementOnPreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (AssociatedObject != null)
            {
                VisualStateManager.GoToElementState(AssociatedObject, "Show", false);
            }

            Timer.Stop();

            // Over a stopper element the timer stays stopped, so the element stays shown; after
            // MouseLeave clears the flag, the next move restarts the countdown.
            if (IsMouseOnControl == false)
            {
                Timer.Start();
            }
        }
    }
}
