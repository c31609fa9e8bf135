/*
 * Shows six arrows, one per physical port, in a grid inside a popup, and switches each one on or
 * off from a list of ports to point at. The constructor builds all the arrows hidden and shows the
 * popup once. After that, InternalSetPortIndicationStatus passes each requested port through
 * SwapIndicatedPort and turns it into a per-arrow flag. It then applies those flags to the arrows
 * and yields the ports whose arrows are now visible. The six flag fields carry state from the
 * mapping step to the UI update.
 */
namespace Exodus.UMETouch.Controls
{
    using Exodus.Controls.Controls;
    using Exodus.Controls.Dialogs;
    using Exodus.Controls.ExtensionMethods;
    using Exodus.Core.PortIndication;
    using Exodus.Core.UsersManagement;
    using Exodus.UMETouch.Properties;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;

    public class Arrows_PortIndication : BasePortIndicator
    {
        /// <summary>
        /// Each arrow is built once in the constructor and stays for the life of the object; later
        /// calls only change its Visibility.
        /// </summary>
        private PortIndicationArrow _portIndicationSdCard;
        private PortIndicationArrow _portIndicationSource;
        private PortIndicationArrow _portIndicationTarget;
        private PortIndicationArrow _portIndicationSim;
        private PortIndicationArrow _portIndicationAutodetectSource;
        private PortIndicationArrow _portIndicationAutodetectTarget;

        /// <summary>
        /// These flags are reset and refilled on every enumeration of
        /// InternalSetPortIndicationStatus. Its UI lambda reads them, so their values link the
        /// mapping step to what the screen shows.
        /// </summary>
        private bool portIndicationSourceVisible;
        private bool portIndicationTargetVisible;
        private bool portIndicationSdCardVisible;
        private bool portIndicationSimVisible;
        private bool portIndicationAutodetectSourceVisible;
        private bool portIndicationAutodetectTargetVisible;

        /// <summary>
        /// The indicator counts as enabled only when the EnablePortIndication setting is on and
        /// either no authentication is required or an authenticated user is in session. With
        /// authentication required and nobody logged in, it reports false.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                return Properties.Settings.Default.EnablePortIndication &&
                       (!UsersManagment.RequireAuthentication || UsersManagment.SessionManager.AuthenticatedUser != null);
            }
        }

        /// <summary>
        /// Kept as a field so the popup that holds the arrow grid is not left unreferenced. Nothing
        /// in this class ever closes it.
        /// </summary>
        private PopUp _popup;

        public Arrows_PortIndication()
        {
            // Building the WPF elements and showing the popup go through the same InvokeIfRequired
            // wrapper used later for visibility changes, so all work on these controls goes the
            // same way.
            Application.Current.InvokeIfRequired(() =>
            {
                // Only the SD card arrow has an extra left margin of 155, which moves it right
                // from the top-left corner.
                this._portIndicationSdCard = new PortIndicationArrow(GetIndicatorText(IndicatedPort.SdCard),
                                                               PortIndicationArrow.DirectionType.InOut, HorizontalAlignment.Left, VerticalAlignment.Top)
                {
                    Margin = new Thickness(155, 0, 0, 0),
                };
                this._portIndicationSource = new PortIndicationArrow(GetIndicatorText(IndicatedPort.Source),
                                                               PortIndicationArrow.DirectionType.In, HorizontalAlignment.Left, VerticalAlignment.Bottom);

                this._portIndicationTarget = new PortIndicationArrow(GetIndicatorText(IndicatedPort.Target),
                                                               PortIndicationArrow.DirectionType.Out, HorizontalAlignment.Right, VerticalAlignment.Bottom);

                this._portIndicationSim = new PortIndicationArrow(GetIndicatorText(IndicatedPort.Sim),
                                                               PortIndicationArrow.DirectionType.InOutLeft, HorizontalAlignment.Center, VerticalAlignment.Bottom);

                // The autodetect arrows use the same direction and alignment as the Source and
                // Target arrows, so they sit in the same corners. The visibility flags decide
                // which of each pair shows.
                this._portIndicationAutodetectSource = new PortIndicationArrow(GetIndicatorText(IndicatedPort.AutodetectSource),
                                                                       PortIndicationArrow.DirectionType.In, HorizontalAlignment.Left, VerticalAlignment.Bottom);

                this._portIndicationAutodetectTarget = new PortIndicationArrow(GetIndicatorText(IndicatedPort.AutodetectTarget),
                                                                       PortIndicationArrow.DirectionType.Out, HorizontalAlignment.Right, VerticalAlignment.Bottom);
                // All arrows start Hidden, not Collapsed, so they keep their layout space. Nothing
                // points at a port until InternalSetPortIndicationStatus is enumerated.
                this._portIndicationSource.Visibility = this._portIndicationTarget.Visibility = this._portIndicationSim.Visibility = this._portIndicationAutodetectSource.Visibility =
                    this._portIndicationSdCard.Visibility = this._portIndicationAutodetectTarget.Visibility = Visibility.Hidden;

                // All six arrows go into one Grid cell with no rows or columns. Each one's own
                // alignment places it in a corner or along an edge of the popup.
                var container = new Grid
                {
                    Margin = new Thickness(5),
                };
                container.Children.Add(this._portIndicationSdCard);
                container.Children.Add(this._portIndicationSource);
                container.Children.Add(this._portIndicationTarget);
                container.Children.Add(this._portIndicationSim);
                container.Children.Add(this._portIndicationAutodetectSource);
                container.Children.Add(this._portIndicationAutodetectTarget);

                this._popup = new PopUp { HideMainWindowContent = false };
                this._popup.Show(container);
            });
        }

        /// <summary>
        /// Because this is an iterator, none of the body runs until the caller enumerates the
        /// result. Calling it without enumerating leaves every flag and arrow unchanged. On the
        /// first MoveNext it resets the flags, maps the ports and pushes the visibility to the
        /// arrows, then yields. The yield order is fixed (Source, Target, SdCard, Sim,
        /// AutodetectSource, AutodetectTarget) and each port appears at most once, whatever the
        /// input order. Example with no swap: [Target, ImaginaryEncryptedSource, Target] yields
        /// Source, then Target.
        /// </summary>
        public override IEnumerable<IndicatedPort> InternalSetPortIndicationStatus(PortIndicationStatus portIndicationStatus, bool swapSourceTarget, params IndicatedPort[] indicatedPorts)
        {
            // All flags are cleared first, so any port not listed in this call has its arrow
            // hidden. Ports are never added on top of an earlier call.
            this.portIndicationSourceVisible = this.portIndicationTargetVisible = this.portIndicationSdCardVisible = this.portIndicationSimVisible = this.portIndicationAutodetectSourceVisible = this.portIndicationAutodetectTargetVisible = false;

            // For Search or Connected the port list is ignored. Every arrow is hidden and the
            // result is an empty sequence.
            if (portIndicationStatus != PortIndicationStatus.Search && portIndicationStatus != PortIndicationStatus.Connected)
            {
                foreach (IndicatedPort port in indicatedPorts)
                {
                    // The mapping below uses the port returned by SwapIndicatedPort with
                    // swapSourceTarget, not the raw value from the caller.
                    IndicatedPort p = SwapIndicatedPort(swapSourceTarget, port);

                    // A duplicate port just sets the same flag again. Enum values with no case
                    // here are skipped and show no arrow.
                    switch (p)
                    {
                        case IndicatedPort.Source:
                        // An encrypted-source request lights the ordinary Source arrow and is
                        // yielded as Source, not as ImaginaryEncryptedSource.
                        case IndicatedPort.ImaginaryEncryptedSource:
                            this.portIndicationSourceVisible = true;
                            break;
                        case IndicatedPort.Target:
                        case IndicatedPort.ImaginaryEncryptedTarget:
                            this.portIndicationTargetVisible = true;
                            break;
                        case IndicatedPort.SdCard:
                            this.portIndicationSdCardVisible = true;
                            break;
                        case IndicatedPort.Sim:
                            this.portIndicationSimVisible = true;
                            break;
                        case IndicatedPort.AutodetectSource:
                            this.portIndicationAutodetectSourceVisible = true;
                            break;
                        case IndicatedPort.AutodetectTarget:
                            this.portIndicationAutodetectTargetVisible = true;
                            break;
                    }
                }
            }

            // The arrows are updated from the flags only after the whole list has been mapped, so
            // each arrow changes at most once per call.
            Application.Current.InvokeIfRequired(() =>
                                                     {
                                                         this.SetPortIndicationVisibility(this._portIndicationSource, this.portIndicationSourceVisible);
                                                         this.SetPortIndicationVisibility(this._portIndicationTarget, this.portIndicationTargetVisible);
                                                         this.SetPortIndicationVisibility(this._portIndicationSdCard, this.portIndicationSdCardVisible);
                                                         this.SetPortIndicationVisibility(this._portIndicationSim, this.portIndicationSimVisible);
                                                         this.SetPortIndicationVisibility(this._portIndicationAutodetectSource, this.portIndicationAutodetectSourceVisible);
                                                         this.SetPortIndicationVisibility(this._portIndicationAutodetectTarget, this.portIndicationAutodetectTargetVisible);
                                                     });

            // The result is built from the flags after the UI update is requested, so it lists the
            // ports that should now be visible.
            if (this.portIndicationSourceVisible)
            {
                yield return IndicatedPort.Source;
            }
            if (this.portIndicationTargetVisible)
            {
                yield return IndicatedPort.Target;
            }
            if (this.portIndicationSdCardVisible)
            {
                yield return IndicatedPort.SdCard;
            }
            if (this.portIndicationSimVisible)
            {
                yield return IndicatedPort.Sim;
            }
            if (this.portIndicationAutodetectSourceVisible)
            {
                yield return IndicatedPort.AutodetectSource;
            }
            if (this.portIndicationAutodetectTargetVisible)
            {
                yield return IndicatedPort.AutodetectTarget;
            }
        }

        /// <summary>
        /// Uses Hidden rather than Collapsed, so turning arrows on and off never changes the grid's
        /// layout.
        /// </summary>
        private void SetPortIndicationVisibility(Control control, bool visible)
        {
            control.Visibility = visible ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// Both autodetect ports share one label. Any other value throws
        /// ArgumentOutOfRangeException, but the constructor only passes the six ports handled here.
        /// </summary>
        private string GetIndicatorText(IndicatedPort port)
        {
            switch (port)
            {
                case IndicatedPort.Source:
                    return Strings.MainContainer_SourceUsbIndicatorText;
                case IndicatedPort.Target:
                    return Strings.MainContainer_TargetUsbIndicatorText;
                case IndicatedPort.SdCard:
                    return Strings.MainContainer_SdCardIndicatorText;
                case IndicatedPort.Sim:
                    return Strings.MainContainer_SimIndicatorText;
                case IndicatedPort.AutodetectSource:
                case IndicatedPort.AutodetectTarget:
                    return Strings.PageSelectFamily_Button_Autodetect;
            }

            throw new ArgumentOutOfRangeException("port");
        }
    }
}
