using System.Diagnostics;

namespace Exodus.Types
{
    /// <summary>
    /// stores the info about the different cables and tips
    /// </summary>
    public class TipInfo
    {
        /// <summary>
        /// define the cable types
        /// </summary>
        public enum ENewCable
        {
            A = 0,
            B = 1,
            C = 2,
            D = 3,
        }

        /// <summary>
        /// The available tip colors
        /// </summary>
        public enum EColor
        {
            Green = 0,
            Yellow = 1,
            Orange = 2,
            Pink = 3,
            Purple = 4,
            LightBlue = 5,
            DarkBlue = 6,
            Black = 7,
        }

        /// <summary>
        /// tip info plain ctor
        /// </summary>
        /// <param name="name">name</param>
        /// <param name="color">color</param>
        /// <param name="cable">cable</param>
        public TipInfo(string name, EColor color, ENewCable cable)
        {
            Trace.Assert(!string.IsNullOrEmpty(name),"Tip name cannot be empty");
            this.Name = name;
            this.Color = color;
            this.NewCable = cable;
        }

        /// <summary>
        /// tip info ctor + new cable
        /// </summary>
        /// <param name="name">name</param>
        /// <param name="color">color</param>
        public TipInfo(string name, EColor color)
        {
            Trace.Assert(!string.IsNullOrEmpty(name), "Tip name cannot be empty");
            this.Name = name;
            this.Color = color;
        }

        /// <summary>
        /// get tip name
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// get tip color.
        /// </summary>
        public EColor Color { get; private set; }

        /// <summary>
        /// the cable type
        /// </summary>
        public ENewCable NewCable { get; set; }
    }
}
