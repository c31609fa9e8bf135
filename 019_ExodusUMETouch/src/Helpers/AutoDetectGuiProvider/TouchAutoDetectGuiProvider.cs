/*
 * Shows a touch-screen countdown popup while automatic phone detection runs, and keeps it in step
 * with the detection events of the base provider. Each override stops or starts port indication,
 * closes message dialogs, and opens or closes the popup in a set order. The countdown's elapsed
 * command feeds back into OnDetectFailure. The popup and countdown fields are shared state: both
 * are non-null exactly while a popup is shown, and the show and stop methods use this to ignore
 * repeated calls.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Exodus.Controls.Controls;
using Exodus.Controls.Converters;
using Exodus.Controls.Dialogs;
using Exodus.Controls.ExtensionMethods;
using Exodus.Core;
using Exodus.Core.States;
using Exodus.Types;
using log4net;
using Zalvetor.Exodus.Devices;
using Zalvetor.Exodus.Utilities.Commands;

namespace Exodus.UMETouch.Helpers.AutoDetectGuiProvider
{
    public class TouchAutoDetectGuiProvider :BaseAutoDetectGuiProvider
    {
        protected static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private PopUp _countdownPopUp;
        private CountdownControl _countdown;
        /// <summary>
        /// If 15 seconds pass without a result, the elapsed command reports a detection failure.
        /// </summary>
        private readonly TimeSpan AutoDetectTimeOut = new TimeSpan(0, 0, 0, 15);
        /// <summary>
        /// On success the popup closes once 12 seconds or fewer remain. It therefore stays up for
        /// at least 3 seconds after the 15-second countdown starts (see OnDetectSuccess).
        /// </summary>
        private readonly TimeSpan MinCountdownDisplayWhenDetected = new TimeSpan(0, 0, 0, 12);
        private readonly HorizontalAlignment _autoDetectCountDownHorizontalAlignment;

        public TouchAutoDetectGuiProvider(System.Windows.Forms.Control owner, SelectDeviceSubstateBase state)
            : base(owner, state)
        {
            // The side and the port-swap flag are read once here, so this provider keeps the same
            // placement for its whole life.
            _autoDetectCountDownHorizontalAlignment = GetAutoDetectCountDownHorizontalAlignment();
        }

        private void StopAutoDetectCountDownNow()
        {
            // The check runs before dispatching, so a second call only logs and returns.
            if (_countdownPopUp == null)
            {
                _log.Debug("StopAutoDetectCountDownNow() - was already stopped.");
                return;
            }
            _log.Debug("StopAutoDetectCountDownNow()");
            Application.Current.InvokeIfRequired(() => 
            {
                if (_countdownPopUp == null)
                {
                    return;
                }
                // Both fields are cleared along with closing the popup, which leaves
                // ShowAutoDetectCountDown free to build a new one.
                _countdown.Timeout = null;
                _countdown = null;
                _countdownPopUp.Close();
                _countdownPopUp = null;
            });
        }

        private void ShowAutoDetectCountDown()
        {
            // Prevents a second popup from stacking on top when autodetect restarts while one is
            // still shown.
            if (_countdownPopUp != null)
            {
                _log.Debug("ShowAutoDetectCountDown() - was already started.");
                return;
            }

            _log.Debug("ShowAutoDetectCountDown()");
            Application.Current.InvokeIfRequired(() => 
            {
                _countdownPopUp = new PopUp
                {
                    HideMainWindowContent = false
                };

                var grid = new Grid
                {
                    Margin = new Thickness(5)
                };

                _countdown = new CountdownControl
                {
                    VerticalAlignment = VerticalAlignment.Bottom,
                    HorizontalAlignment = _autoDetectCountDownHorizontalAlignment,
                    Margin = new Thickness(10, 0, 10, 5),
                    BorderThickness = new Thickness(3),
                    Timeout = AutoDetectTimeOut,
                    FontSize = FontSizeProvider.ControlFontSize,
                    Foreground = Brushes.White,
                    Background = new SolidColorBrush(Colors.DarkBlue) { Opacity = .7 },
                    ElapsedCommand = new DelegateCommand(() =>
                    {
                        _log.Debug("waitingCountDown_Timeout()");
                        OnDetectFailure();
                    })
                };

                grid.Children.Add(_countdown);
                _countdownPopUp.Show(grid);
            });
        }

        private HorizontalAlignment GetAutoDetectCountDownHorizontalAlignment()
        {
            HorizontalAlignment countDownHorizontalAlignment;
            // The Owned side puts the countdown on the left and the other side puts it on the
            // right. Swapped ports exchange the two, so an Owned state with swapped ports gets
            // Right.
            if (State.Side == Side.Owned)
            {
                countDownHorizontalAlignment = HorizontalAlignment.Left;
            }
            else
            {
                countDownHorizontalAlignment = HorizontalAlignment.Right;
            }

            if (PnpManager.Instance.IsPortsAreSwapped)
            {
                switch (countDownHorizontalAlignment)
                {
                    case HorizontalAlignment.Center:
                        break;
                    case HorizontalAlignment.Left:
                        countDownHorizontalAlignment = HorizontalAlignment.Right;
                        break;
                    case HorizontalAlignment.Right:
                        countDownHorizontalAlignment = HorizontalAlignment.Left;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("horizontalAlignment");
                }
            }
            return countDownHorizontalAlignment;
        }
        
        public override void DisconnectFromState()
        {
            // Teardown runs in this order: port indication, popup, message dialogs. Afterwards
            // nothing from this provider is left on screen.
            base.DisconnectFromState();
            StopPortIndication();
            StopAutoDetectCountDownNow();
            CloseMessageDialogs();
        }

        public override void OnBeforeAutodetectStarted()
        {
            base.OnBeforeAutodetectStarted();

            // Clears anything left from an earlier attempt before the new countdown appears.
            StopPortIndication();
            CloseMessageDialogs();
            ShowAutoDetectCountDown();
        }
        
        public override void OnDetectDisconnect()
        {
            // A disconnect cancels the countdown and switches the port indication back to asking
            // for a connection.
            base.OnDetectDisconnect();
            StopAutoDetectCountDownNow();
            StopPortIndication();
            IndicatePortToConnect();
            CloseMessageDialogs();
        }
        
        public override void OnDetectSuccess(IList<IPhoneModelsContainer> modelsContainers)
        {
            base.OnDetectSuccess(modelsContainers);

            // Example: detection 2 seconds in leaves 13 seconds remaining, so the task sleeps 13 −
            // 12 = 1 second and then closes the popup. Detection 5 seconds in leaves 10, the
            // difference is negative, and the popup closes at once. The sleep runs on a background
            // task, so the port indication and success message below are not delayed.
            if (_countdown != null)
            {
                var countdownPopUp = _countdownPopUp;
                Task.Factory.StartNew(() =>
                                          {
                                              // Checked again inside the task, because another
                                              // event may close the popup between scheduling and
                                              // running.
                                              var remaining = TimeSpan.Zero;
                                              var stillShown = false;
                                              Application.Current.InvokeIfRequired(() =>
                                              {
                                                  if (_countdown != null && _countdownPopUp == countdownPopUp)
                                                  {
                                                      remaining = _countdown.Remaining;
                                                      stillShown = true;
                                                  }
                                              });
                                              if (!stillShown)
                                              {
                                                  return;
                                              }
                                              var sleepTime = remaining.Subtract(MinCountdownDisplayWhenDetected);
                                              if (sleepTime.TotalSeconds > 0)
                                              {
                                                  Thread.Sleep(sleepTime);
                                              }
                                              Application.Current.InvokeIfRequired(() =>
                                              {
                                                  if (_countdownPopUp == countdownPopUp)
                                                  {
                                                      StopAutoDetectCountDownNow();
                                                  }
                                              });
                                          });
            }

            IndicatePortConnected();
            CreateAndShowSuccessMessage(modelsContainers);
        }
        
        public override void OnDetectFailure()
        {
            // This is also the path taken when the countdown itself times out.
            base.OnDetectFailure();
            StopPortIndication();
            StopAutoDetectCountDownNow();
            CreateAndShowFailMessage();
        }
    }
}
