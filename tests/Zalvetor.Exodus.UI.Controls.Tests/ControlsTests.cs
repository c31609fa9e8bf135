using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Exodus.Types;
using Xunit;

namespace Zalvetor.Exodus.UI.Controls.Tests
{
    public class ControlsTests
    {
        /// <summary>
        /// Every public control of the library that a form can create, except LightboxDialog, which needs
        /// the WPF main window.
        /// </summary>
        public static IEnumerable<object[]> Controls()
        {
            return typeof(TsButtonsBoard).Assembly.GetExportedTypes()
                .Where(t => t.Name != "LightboxDialog" && !t.IsAbstract && typeof(Control).IsAssignableFrom(t)
                            && t.GetConstructor(Type.EmptyTypes) != null)
                .Select(t => new object[] { t.Name });
        }

        [Theory]
        [MemberData(nameof(Controls))]
        public void EachControlConstructsAndPaints(string name)
        {
            Type type = typeof(TsButtonsBoard).Assembly.GetExportedTypes().Single(t => t.Name == name);
            using (var control = (Control)Activator.CreateInstance(type))
            {
                if (control.Width == 0 || control.Height == 0)
                    control.Size = new Size(200, 100);
                using (var bitmap = new Bitmap(control.Width, control.Height))
                    control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, control.Size));
            }
        }

        private class Item : IIdable
        {
            public Item(int id) { Id = id; }
            public int Id { get; }
            public int GetIntID() { return Id; }
            public int GetIntKey() { return int.MinValue; }
        }

        [Fact]
        public void SelectingByIdMatchesBitsWithMaskAndWholeIdsWithout()
        {
            var items = new[] { new Item(1), new Item(2), new Item(4) };
            using (var board = new TsButtonsBoard { MultipleSelectable = true, Items = items })
            {
                board.SelectItemById(6, MessageParameters.Select | MessageParameters.Mask);
                Assert.Equal(new object[] { items[1], items[2] }, board.SelectedItems.Cast<object>());

                board.SelectItemById(2, MessageParameters.None);
                Assert.Equal(new object[] { items[2] }, board.SelectedItems.Cast<object>());
            }
        }

        /// <summary>An id past the end of a board of plain texts matches no item.</summary>
        [Fact]
        public void SelectingByIdPastTheEndOfPlainItemsSelectsNothing()
        {
            using (var board = new TsButtonsBoard { Items = new[] { "Contacts", "Photos" } })
            {
                board.SelectItemById(5, MessageParameters.Select);
                Assert.Empty(board.SelectedItems);
            }
        }

        /// <summary>A border width set after the label has its size shows as a ring on the next paint.</summary>
        [Fact]
        public void ALabelWithABorderWidthSetAfterItsSizePaints()
        {
            using (var label = new LabelWithRoundedBorders { Size = new Size(100, 30), RoundedCornerBackColor = Color.White })
            {
                label.RoundedBorderWidth = 3;
                label.RoundedBorderColor = Color.Black;
                using (var bitmap = new Bitmap(label.Width, label.Height))
                {
                    label.DrawToBitmap(bitmap, new Rectangle(Point.Empty, label.Size));
                    Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(1, 15).ToArgb());
                }
            }
        }

        /// <summary>A button whose text is aligned top right draws its text in its top right quarter.</summary>
        [Fact]
        public void AButtonAlignedTopRightDrawsItsTextTopRight()
        {
            using (var button = new ScalablePictureButton { Size = new Size(200, 100), Text = "OK", ForeColor = Color.Black })
            using (var bitmap = new Bitmap(button.Width, button.Height))
            {
                button.TextAlign = ContentAlignment.TopRight;
                button.DrawToBitmap(bitmap, new Rectangle(Point.Empty, button.Size));
                var inked = from x in Enumerable.Range(0, bitmap.Width) from y in Enumerable.Range(0, bitmap.Height)
                            let c = bitmap.GetPixel(x, y) where c.A > 128 && c.GetBrightness() < 0.5f select new Point(x, y);
                Assert.NotEmpty(inked);
                Assert.All(inked, p => Assert.True(p.X >= 100 && p.Y < 50, p.ToString()));
            }
        }

        /// <summary>
        /// A board of its default size with 14 items, laid out from its default button images: each item's
        /// text rectangle is its own, and a tap there selects that item.
        /// </summary>
        [Fact]
        public void EachOf14ItemsHasItsOwnPlaceWhereATapSelectsIt()
        {
            var items = Enumerable.Range(1, 14).Select(i => new Item(i)).ToArray();
            using (var form = new Form { ClientSize = new Size(600, 500) })
            using (var board = new TsButtonsBoard { Items = items })
            {
                form.Controls.Add(board);
                form.Show();
                var panel = board.Controls.Cast<Control>().Single(c => c.Dock == DockStyle.Fill);
                Size pitch = board.ReleasedButtonImage.Size + new Size(board.HorizontalSpacing, board.VerticalSpacing);
                var places = items.Select((item, i) =>
                {
                    Rectangle place = board.TextRectangle;
                    place.Offset(i % board.ButtonsInRow * pitch.Width, i / board.ButtonsInRow * pitch.Height);
                    return place;
                }).ToArray();

                for (int i = 0; i < items.Length; i++)
                {
                    Assert.True(places[i].Width > 0 && places[i].Height > 0);
                    Assert.True(panel.ClientRectangle.Contains(places[i]));
                    Assert.DoesNotContain(places.Where((p, j) => j != i), p => p.IntersectsWith(places[i]));

                    var tap = new MouseEventArgs(MouseButtons.Left, 1, places[i].X + places[i].Width / 2, places[i].Y + places[i].Height / 2, 0);
                    foreach (string handler in new[] { "OnMouseDown", "OnMouseUp" })
                        typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(panel, new object[] { tap });
                    Assert.Equal(new object[] { items[i] }, board.SelectedItems.Cast<object>());
                }
            }
        }

        /// <summary>A list of content types, as 019's content pages fill it, paints: its rows leave room for the text.</summary>
        [Fact]
        public void ACheckBoxListWithItemsPaints()
        {
            using (var list = new CheckBoxList())
            {
                list.Add(1, "Contacts");
                list.Add(2, "Photos", true, true);
                list.Add(3, "Calendar", false, false);
                list.Size = list.PreferredSize;
                using (var bitmap = new Bitmap(list.Width, list.Height))
                    list.DrawToBitmap(bitmap, new Rectangle(Point.Empty, list.Size));
            }
        }

        [Fact]
        public void ACancelledTabChangeKeepsTheSelectedTab()
        {
            using (var tabs = new RoundedTabControl())
            {
                tabs.Controls.Add(new ExodusTabPage());
                tabs.Controls.Add(new ExodusTabPage());
                tabs.SelectedIndex = 0;

                tabs.TabChanging += (sender, e) => e.Cancel = e.NewIndex == 1;
                tabs.SelectedIndex = 1;

                Assert.Equal(0, tabs.SelectedIndex);
            }
        }

        /// <summary>
        /// A centring panel as the wide text dialog holds its rounded dialog: the dialog itself is
        /// centred, and the controls inside it stay where the dialog placed them.
        /// </summary>
        [Fact]
        public void ACenterLayoutPanelCentresADialogAndLeavesItsChildren()
        {
            using (var panel = new CenterLayoutPanel { Size = new Size(400, 300) })
            {
                var dialog = new Panel { Size = new Size(200, 100) };
                var label = new Label { Location = new Point(10, 20), Size = new Size(50, 20) };
                dialog.Controls.Add(label);
                panel.Controls.Add(dialog);
                panel.PerformLayout();

                Assert.Equal(100, dialog.Top);
                Assert.Equal(new Point(10, 20), label.Location);
            }
        }

        /// <summary>
        /// A board of 30 answers that spans several pages, resized and brought back to its size: the
        /// page shown after the resize holds the first answer seen before it, and the buttons end as
        /// wide as after the first build.
        /// </summary>
        [Fact]
        public void AResizedBoardKeepsTheViewedAnswersAndItsButtonWidths()
        {
            using (var form = new Form { ClientSize = new Size(800, 600) })
            using (var board = new DoubleImageButtonsBoard { Size = new Size(500, 200) })
            {
                form.Controls.Add(board);
                form.Show();
                board.Items = Enumerable.Range(1, 30).Select(i => "Answer " + i).ToArray();
                Func<int[]> widths = () => Descendants(board).OfType<DoubleImageButton>().Where(b => b.Tag != null).Select(b => b.Width).ToArray();
                int[] built = widths();
                board.CurrentPage = 3;
                int firstViewed = 3 * board.ColumnCount * board.RowCount;

                board.Size = new Size(700, 300);
                Assert.Equal(firstViewed / (board.ColumnCount * board.RowCount), board.CurrentPage);

                board.Size = new Size(500, 200);
                Assert.Equal(built, widths());
            }
        }

        private static IEnumerable<Control> Descendants(Control control)
        {
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
        }
    }
}
