/*
 * Shrinks window layouts for low-resolution displays by dividing horizontal values by XFactor and
 * vertical values by YFactor, truncating each result to an int. Positions, sizes, paddings,
 * margins, fonts, corner radii and custom-control properties are all scaled this way. The public
 * methods mostly check the shared IsLowRes switch and leave values untouched when it is false.
 * Private AdaptResolution overloads do the arithmetic unconditionally. The recursive anchored pass
 * walks a control tree parent first, so each child is adapted against a container that has already
 * been shrunk. Fonts are replaced with new instances rather than edited.
 */
using System;
using System.Drawing;
using System.Linq;
using Zalvetor.Exodus.Utilities;
using System.Windows.Forms;

namespace Zalvetor.Exodus.UI.Controls
{
    /// <summary>
    /// Carries the new text of an input with a text-change event.
    /// </summary>
    public class TextChangedArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the new text of the input.
        /// </summary>
        public string NewText { get; set; }
    }

    /// <summary>
    /// Holds the global low-res switch and the static scaling routines. Every result is truncated
    /// toward zero, so repeated calls keep shrinking a value.
    /// </summary>
    public static class LowResSupport
    {
        /// <summary>
        /// The x factor between DPI sizes.
        /// This cannot be 1.25. it is bigger than that. Seems that this why some controls do not behave good with the dpi setting.
        /// </summary>
        public const double XFactor = 1.28;
        /// <summary>
        /// The y factor between DPI sizes.
        /// ALL The y differneces are 1.25, so that nice factor we get.
        /// </summary>
        public const double YFactor = 1.25;

        /// <summary>
        /// Global switch read by most public methods. AdaptContentButton and AdaptContentButtonsBoard
        /// do not read it.
        /// </summary>
        public static bool IsLowRes { get; set; }

        #region Resources Resolution
        public static int AdaptHorizontally(int hires)
        {
            // Example: 200 / 1.28 = 156.25, which becomes 156.
            return IsLowRes ? (int)(hires / XFactor) : hires;
        }
        
        public static int AdaptVertically(int hires)
        {
            // Example: 100 / 1.25 = 80.
            return IsLowRes ? (int)(hires / YFactor) : hires; ;
        }

        public static double AdaptHorizontally(double hires)
        {
            // Unlike the int overload, the double overloads keep the fraction.
            return IsLowRes ? (hires / XFactor) : hires;
        }

        public static double AdaptVertically(double hires)
        {
            return IsLowRes ? (hires / YFactor) : hires; ;
        }

        public static Point AdaptPoint(Point point)
        {
            return IsLowRes? AdaptResolution(point): point;
        }

        //-------------------------------------------------------------------------
        private static Point AdaptResolution(Point point) 
        {
            // Point is a struct, so this changes a local copy that is then returned. The same
            // holds for the Size overload.
            point.X = (int)(point.X / XFactor);
            point.Y = (int)(point.Y / YFactor); 
            return point;
        }
        //-------------------------------------------------------------------------
        private static Size AdaptResolution(Size size) 
        {
            size.Width = (int)(size.Width / XFactor);
            size.Height = (int)(size.Height / YFactor); 
            return size;
        }
        //-------------------------------------------------------------------------
        private static Padding AdaptResolution(Padding padding) 
        {
            // Left and Right use XFactor, Top and Bottom use YFactor, matching the axis each side
            // lies on.
            return new Padding( (int)(padding.Left / XFactor) , (int)(padding.Top / YFactor), 
                                (int)(padding.Right / XFactor) , (int)(padding.Bottom / YFactor));
        }
        //-------------------------------------------------------------------------
        public static void AdaptLocations(Control[] controls) 
        {
            if (IsLowRes)
            {
                foreach (Control con in controls)
                {
                    con.Location = AdaptResolution(con.Location);
                }
            }
        }
        //-------------------------------------------------------------------------
        public static void AdaptSizes(params Control[] controls)
        {
            if (IsLowRes)
            {
                foreach (Control con in controls)
                {
                    con.Size = AdaptResolution(con.Size);
                }
            }
        }
        //-------------------------------------------------------------------------
        public static void AdaptLocationAndSize(Control[] controls)
        {
            if (IsLowRes)
            {
                foreach (Control con in controls)
                {
                    // Location is set before Size, but each is computed from its own old value, so
                    // the order does not change the result.
                    con.Location = AdaptResolution(con.Location);
                    con.Size = AdaptResolution(con.Size);
                }
            }
        }
        //-------------------------------------------------------------------------
        public static void AdaptAnchoredLocationsAndSizesRec(Control container, Control child)
        {
            // With a container and IsLowRes set, the anchor-aware arithmetic is used, and a child
            // that only inherits its parent's already adapted font is not shrunk again. Otherwise
            // (the root call, or IsLowRes clear), the IsLowRes-gated plain scaling is used.
            if (container != null && IsLowRes)
            {
                AdaptAnchoredLocationAndSize(child, container);
                if (!ReferenceEquals(child.Font, container.Font))
                    AdaptFontSizes(new Control[] { child });
            }
            else
            {
                LowResSupport.AdaptLocationAndSize(new Control[] { child });
                LowResSupport.AdaptFontSizes(new Control[] { child });
            }

            if (!child.HasChildren) return;

            // Recursion passes the just-adapted child as the container, so grandchildren see its
            // reduced Width and Height.
            foreach (Control ch in child.Controls)
                AdaptAnchoredLocationsAndSizesRec(child, ch);
        }
        //-------------------------------------------------------------------------
        public static void AdaptAnchoredLocationsAndSizes(Control[] controls, Control container)
        {
            if (IsLowRes)
            {
                foreach (Control con in controls)
                {
                    AdaptAnchoredLocationAndSize(con, container);
                }
            }
        }
        //-------------------------------------------------------------------------
        private static void AdaptAnchoredLocationAndSize(Control control, Control container)
        {
            // horizontal
            control.Left = (int)(control.Left / XFactor);
            if (control.Anchor.IsSet(AnchorStyles.Left))
            {
                if (control.Anchor.IsSet(AnchorStyles.Right))
                    control.Width += (int)((control.Left + container.Width - control.Right) * 0.28);
                else
                    control.Width = (int)(control.Width / XFactor);

            }
            else if (control.Anchor.IsSet(AnchorStyles.Right))
            {
                control.Width = (int)(control.Width / XFactor);
                // The shift is the width lost by the container, computed in double and then
                // truncated. Example: container 500 gives 500 − 390.625 = 109.375, so 109. A
                // scaled Left of 156 becomes 265.
                control.Left = control.Left + (int)(container.Width - ((container.Width / XFactor)));
            }
            else
                control.Width = (int)(control.Width / XFactor);


            // vertical
            control.Top = (int)(control.Top / YFactor);
            if (control.Anchor.IsSet(AnchorStyles.Top))
            {
                if (control.Anchor.IsSet(AnchorStyles.Bottom))
                    control.Height += (int)((control.Top + container.Height - control.Bottom) * 0.25);
                else
                    control.Height = (int)(control.Height / YFactor);
            }
            else if (control.Anchor.IsSet(AnchorStyles.Bottom)) 
            {
                control.Height = (int)(control.Height / YFactor);
                // Example: container Height 400 gives 400 − 320 = 80 added to the already scaled
                // Top.
                control.Top = control.Top + (int)(container.Height - (container.Height / YFactor)); 

            }
            else
                control.Height = (int)(control.Height / YFactor);

        }
        //-------------------------------------------------------------------------
        private static Font AdaptFontSize(Font font)
        {
            // Milder than the layout factors, and the size is cut to a whole point. Example: 12 /
            // 1.15 ≈ 10.43 gives 10. A size below 1.15 truncates to 0, and the Font constructor
            // throws ArgumentException for a size of zero or less.
            return new Font(font.FontFamily, (int)(font.Size / 1.15), font.Style);
        }
        //-------------------------------------------------------------------------
        private static Font AdaptFontSizeAggressive(Font font)
        {
            // Example: 12 / 1.25 = 9.6 gives 9, one point below the mild variant.
            return new Font(font.FontFamily, (int)(font.Size / YFactor), font.Style);
        }
        //-------------------------------------------------------------------------
        public static void AdaptFontSizes(params Control[] controls)
        {
            if (IsLowRes)
            {
                foreach (Control con in controls)
                {
                    con.Font = AdaptFontSize(con.Font);
                }
            }
        }
        //-------------------------------------------------------------------------
        public static void MakeLowresFontsBold(Control[] controls)
        {
            if (IsLowRes)
            {
                foreach (Control con in controls)
                {
                    con.Font = GetBoldFont(con.Font);
                }
            }
        }
        //-------------------------------------------------------------------------
        private static Font GetBoldFont(Font font)
        {
            // Returns the same instance when already bold, so calling it twice creates no further
            // fonts.
            if (font.Style.IsSet(FontStyle.Bold)) return font;

            return new Font(font.FontFamily, font.Size, font.Style | FontStyle.Bold);
        }
        //-------------------------------------------------------------------------
        #endregion

        public static void AdaptPictureButtonEx(PictureButtonEx[] buttons)
        {
            if (IsLowRes)
            {
                foreach (PictureButtonEx button in buttons)
                {
                    // The button's main font uses the stronger YFactor reduction, while its bottom
                    // and inner text fonts use the milder 1.15.
                    button.Font = AdaptFontSizeAggressive(button.Font);
                    button.BottomTextFont = AdaptFontSize(button.BottomTextFont);
                    button.InnerTextFont = AdaptFontSize(button.InnerTextFont);
                    // The 5 is subtracted in double before truncation, moving the text up.
                    // Example: Y 50 gives 40 − 5 = 35. X and the rectangle's size get plain
                    // scaling.
                    button.BottomTextRectangle = new Rectangle(new Point( (int)(button.BottomTextRectangle.Location.X / XFactor), (int)(button.BottomTextRectangle.Location.Y / YFactor - 5 )), 
                                                               AdaptResolution(button.BottomTextRectangle.Size));
                    button.Padding = AdaptResolution(button.Padding);
                }
            }
        }
        //-------------------------------------------------------------------------
        public static void AdaptRoundedCorners(params IControlWithRoundedCorners[] controls)
        {
            if (IsLowRes)
            {
                // The radius is divided by YFactor alone, even though it applies to both axes.
                foreach (var control in controls) control.RoundedCornerRadius = (int)(control.RoundedCornerRadius / YFactor);
            }
        }
        //-------------------------------------------------------------------------
        public static void AdaptRoundedDialogsTitleHeight(params RoundedDialog[] dialogs)
        {
            if (IsLowRes)
            foreach (var rDialog in dialogs) rDialog.TitleHeight = (int)(rDialog.TitleHeight / YFactor);
        }
        //-------------------------------------------------------------------------
        public static void AdaptRoundedTabControl(RoundedTabControl control)
        {
            if (IsLowRes)
            {
                control.TabFont = AdaptFontSize(control.TabFont);
                control.TabPadding = AdaptResolution(control.TabPadding);
                // The one-element RoundedTabControl array is passed where
                // IControlWithRoundedCorners[] is expected, through reference-type array
                // covariance. Its radius is therefore scaled here too.
                AdaptRoundedCorners(new RoundedTabControl[]{control} );
            }
        }
        //-------------------------------------------------------------------------
        public static void AdaptTsButtonBoard(TsButtonsBoard board)
        {
            // Even with a zero offset, the badge still moves 1 pixel left because of the −1 in the
            // overload below.
            AdaptTsButtonBoard(board, new Point(0, 0));            
        }
        //-------------------------------------------------------------------------
        public static void AdaptTsButtonBoard(TsButtonsBoard board, Point badgeLocationOffset)
        {
            if (IsLowRes)
            {
                board.Font = AdaptFontSize(board.Font);
                // The offset is added after scaling, so it is in low-res pixels. Example: X 100
                // with offset 0 gives 78 + 0 − 1 = 77.
                board.SelectedBadgeLocation = new Point( (int)(board.SelectedBadgeLocation.X / XFactor) + badgeLocationOffset.X - 1, 
                                                         (int)(board.SelectedBadgeLocation.Y / YFactor) + badgeLocationOffset.Y);
                board.TextPadding = AdaptResolutions(board.TextPadding);
            }
        }
        /// <summary>
        /// Performs the same arithmetic as the private AdaptResolution(Padding).
        /// </summary>
        private static Padding AdaptResolutions(Padding padding)
        {
            return new Padding((int)(padding.Left / XFactor), (int)(padding.Top / YFactor),
                                (int)(padding.Right / XFactor), (int)(padding.Bottom / YFactor));
        }
        //-------------------------------------------------------------------------
        public static void AdaptMargins(Control[] controls)
        {
            if(IsLowRes)
            foreach (Control control in controls) AdaptMargins(control);
        }
        //-------------------------------------------------------------------------
        private static void AdaptMargins(Control control)
        {
            // Reads the current Margin for each side, so each side is scaled once per call.
            control.Margin = new Padding((int)(control.Margin.Left / XFactor), (int)(control.Margin.Top / YFactor),
                                      (int)(control.Margin.Right / XFactor), (int)(control.Margin.Bottom / YFactor));
        }
        //-------------------------------------------------------------------------

        public static void AdaptContentButton(ContentButton button)
        {
            // A null button is ignored. When called, fonts are always reduced because IsLowRes is
            // not consulted.
            if (button == null) return;

            button.ContentTypeFont = AdaptFontSize(button.ContentTypeFont);
            button.ContentItemsFont = AdaptFontSize(button.ContentItemsFont);
            button.ItemsSizeFont = AdaptFontSize(button.ItemsSizeFont);
        }

        public static void AdaptContentButtonsBoard(ContentButtonsBoard board)
        {
            if (board == null || board.BoardControls == null) return;

            // All stops at the first false, so the lambda returns true to visit every
            // ContentButton. OfType skips other controls and null entries.
            board.BoardControls.OfType<ContentButton>().All(b =>
            {
                AdaptContentButton(b);
                return true;
            });
        }

    }
}
