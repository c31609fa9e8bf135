/*
 * A grid of one control per item, ColumnCount wide. The Converter makes each control (a
 * ContentButton when it makes none) and styles it; each control carries its item in Tag. A click
 * on a control raises ControlClick with the control and its item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Zalvetor.Exodus.UI.Controls
{
    public class ContentButtonsBoard : UserControl
    {
        private readonly DoubleBufferedTableLayoutPanel _table;
        private readonly List<Control> _boardControls = new List<Control>();
        private IEnumerable _items;
        private int _columnCount = 2;

        public event Action<Control, object> ControlClick;

        public ContentButtonsBoard()
        {
            _table = new DoubleBufferedTableLayoutPanel { Dock = DockStyle.Fill, BackColor = System.Drawing.Color.Transparent };
            Controls.Add(_table);
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IContentToControlConverter Converter { get; set; }

        [DefaultValue(2)]
        public int ColumnCount
        {
            get { return _columnCount; }
            set { _columnCount = Math.Max(1, value); if (_items != null) RefreshItems(); }
        }

        /// <summary>
        /// The controls of the items, in item order.
        /// </summary>
        [Browsable(false)]
        public IList<Control> BoardControls
        {
            get { return _boardControls.AsReadOnly(); }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IEnumerable Items
        {
            get { return _items; }
            set
            {
                _items = value;
                RefreshItems();
            }
        }

        private void RefreshItems()
        {
            _table.SuspendLayout();
            _table.Controls.Clear();
            foreach (Control old in _boardControls)
                old.Dispose();
            _boardControls.Clear();

            if (_items != null)
            {
                foreach (object item in _items)
                {
                    Control control = (Converter == null ? null : Converter.GetControl(item)) ?? new ContentButton();
                    control.Tag = item;
                    if (Converter != null)
                        Converter.Convert(item, control);
                    control.Click += OnControlClick;
                    _boardControls.Add(control);
                }
            }

            int rows = Math.Max(1, (_boardControls.Count + _columnCount - 1) / _columnCount);
            _table.ColumnStyles.Clear();
            _table.RowStyles.Clear();
            _table.ColumnCount = _columnCount;
            _table.RowCount = rows;
            for (int c = 0; c < _columnCount; c++)
                _table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f / _columnCount));
            for (int r = 0; r < rows; r++)
                _table.RowStyles.Add(new RowStyle(SizeType.Percent, 100f / rows));
            for (int i = 0; i < _boardControls.Count; i++)
                _table.Controls.Add(_boardControls[i], i % _columnCount, i / _columnCount);
            _table.ResumeLayout();
        }

        private void OnControlClick(object sender, EventArgs e)
        {
            var control = (Control)sender;
            var click = ControlClick;
            if (click != null)
                click(control, control.Tag);
        }
    }
}
