/*
 * Describes one navigation or dialog button: its name, its caption, whether it is shown and
 * whether it can be clicked, and an optional timeout. Pages keep the instance and compare the
 * clicked one by reference; bound buttons follow changes through PropertyChanged.
 */
using System;
using System.ComponentModel;
using Exodus.Controls.ExtensionMethods;

namespace Exodus.Controls.MetaData
{
    public class ButtonMetadata : INotifyPropertyChanged
    {
        private string _text;
        private bool _visible;
        private bool _enabled;
        private TimeSpan _timeout;

        public event PropertyChangedEventHandler PropertyChanged;

        public ButtonMetadata(string name, string text)
            : this(name, text, true, true)
        {
        }

        public ButtonMetadata(string name, string text, bool visible_, bool enabled_)
        {
            Name = name;
            _text = text;
            _visible = visible_;
            _enabled = enabled_;
        }

        public string Name { get; private set; }

        public string Text
        {
            get { return _text; }
            set { _text = value; PropertyChanged.Raise(this, "Text"); }
        }

        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; PropertyChanged.Raise(this, "Visible"); }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; PropertyChanged.Raise(this, "Enabled"); }
        }

        /// <summary>
        /// Zero means no timeout.
        /// </summary>
        public TimeSpan Timeout
        {
            get { return _timeout; }
            set { _timeout = value; PropertyChanged.Raise(this, "Timeout"); }
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
