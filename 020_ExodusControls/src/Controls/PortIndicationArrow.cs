/*
 * Declares an arrow control that carries content and points in one of four directions. It offers a
 * choice of blink or move animation and a switch for its text. All three settings are dependency
 * properties registered in the static constructor, so templates and styles can bind to them. Their
 * defaults are Left, Move and text shown. The look and animation come from the default style keyed
 * to this type.
 */
namespace Exodus.Controls.Controls
{
    using System.Windows;
    using System.Windows.Controls;

    public class PortIndicationArrow : ContentControl
    {
        public static readonly DependencyProperty DirectionProperty;

        public static readonly DependencyProperty AnimationProperty;

        public static readonly DependencyProperty ShowTextProperty;

        public PortIndicationArrow.DirectionType Direction
        {
            get { return (PortIndicationArrow.DirectionType)this.GetValue(DirectionProperty); }
            set { this.SetValue(DirectionProperty, value); }
        }

        public PortIndicationArrow.AnimationType Animation
        {
            get { return (PortIndicationArrow.AnimationType)this.GetValue(AnimationProperty); }
            set { this.SetValue(AnimationProperty, value); }
        }

        public bool ShowText
        {
            get { return (bool)this.GetValue(ShowTextProperty); }
            set { this.SetValue(ShowTextProperty, value); }
        }

        static PortIndicationArrow()
        {
            // Registered here rather than in field initializers. The fields are readonly, so this
            // is the only place they can be set.
            PortIndicationArrow.DirectionProperty =
                DependencyProperty.Register(
                    "Direction",
                    typeof(PortIndicationArrow.DirectionType),
                    typeof(PortIndicationArrow),
                    new UIPropertyMetadata(PortIndicationArrow.DirectionType.Left));

            PortIndicationArrow.AnimationProperty =
                DependencyProperty.Register(
                    "Animation",
                    typeof(PortIndicationArrow.AnimationType),
                    typeof(PortIndicationArrow),
                    new UIPropertyMetadata(PortIndicationArrow.AnimationType.Move));

            PortIndicationArrow.ShowTextProperty =
                DependencyProperty.Register(
                    "ShowText",
                    typeof(bool),
                    typeof(PortIndicationArrow),
                    new UIPropertyMetadata(true));

            DefaultStyleKeyProperty.OverrideMetadata(typeof(PortIndicationArrow), new FrameworkPropertyMetadata(typeof(PortIndicationArrow)));
        }

        /// <summary>
        /// Used by XAML, which needs a parameterless constructor. All settings keep their
        /// registered defaults.
        /// </summary>
        public PortIndicationArrow()
        {
        }

        /// <summary>
        /// For building an arrow in code. Sets the content, the placement within its parent and the
        /// direction in one call.
        /// </summary>
        public PortIndicationArrow(
            object content, 
            PortIndicationArrow.DirectionType direction, 
            HorizontalAlignment horizontalAlignment, 
            VerticalAlignment verticalAlignment)
        {
            this.Content = content;
            this.HorizontalAlignment = horizontalAlignment;
            this.VerticalAlignment = verticalAlignment;
            this.Direction = direction;
        }

        public enum AnimationType
        {
            Blink, 

            Move
        }

        public enum DirectionType
        {
            Left, 

            Up, 

            Right, 

            Down,

            // The port arrows of the port indication: into the port, out of it, both ways (drawn
            // as Left unless the style gives them their own look).
            In,

            Out,

            InOut,

            InOutLeft
        }
    }
}
