/*
 * Drives the ProSeries dialog presenter from the command line: each command builds a
 * DialogPresenter, fills its inputs from the arguments, calls one entry point and prints what
 * comes back. Dialog turns the subcommand into a deferred call, so a missing WPF assembly is
 * caught in one place and reported with exit code 3. SelfHelp, ScreenShare and PayByRefund fill
 * init-info objects through Properties, which sets them by reflection and sends the presenter's
 * trace output to the console. SelfHelp and ScreenShare install a TelemetrySink as the presenter's
 * static sink before launching.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Intuit.Applications.ProSeries.Utils.UI;
using Intuit.Applications.ProSeries.Utils.UI.Interfaces;

namespace Host.Commands
{
    /// <summary>
    /// The dialog presenter, driven as its client would. Its dialogs are WPF windows, which need PresentationFramework:
    /// where Mono lacks it, the command says which dialog it would show with what. The help host, screen share and
    /// widget stand-ins record their launches in the host's log; the presenter's own log is printed.
    /// </summary>
    internal static class ProSeriesUtilsCommands
    {
        /// <summary>The client's telemetry sink: prints each event.</summary>
        private class TelemetrySink : ITelemetrySink
        {
            public string HfId { get; set; }
            /// <summary>
            /// Optional callback given each event's message identifier after the event is printed;
            /// SelfHelp uses it to react to the launch event.
            /// </summary>
            public Action<string> Received;

            public void SendTelemetry(string scenario, string messageIdentifier, Dictionary<string, string> keysAndValue)
            {
                // Pairs are printed as key=value joined by semicolons, so {a=1, b=2} prints
                // "a=1;b=2".
                Console.WriteLine("telemetry {0} {1} {2}", scenario, messageIdentifier,
                                  string.Join(";", keysAndValue.Select(p => p.Key + "=" + p.Value)));
                Received?.Invoke(messageIdentifier);
            }
        }

        [HostCommand("dialog", "dialog error|error-subject|error-links|message|new-features|waiting|question|alert|wpf-alert|expired-session|barcode|web [args...]",
            "023 dialog presenter: shows a dialog (WPF) and prints the answer")]
        private static int Dialog(string[] args)
        {
            var presenter = new DialogPresenter();
            // A zero handle means the dialogs are shown with no owner window.
            IntPtr parent = IntPtr.Zero;
            string[] rest = args.Skip(1).ToArray();
            // Missing arguments come out as null, so "dialog error" passes a null message rather
            // than failing here.
            string first = rest.ElementAtOrDefault(0), second = rest.ElementAtOrDefault(1);
            // Each case only builds a closure, so the presenter is first touched inside the try
            // below, where a WPF load failure is caught.
            Func<object> show;
            switch (args[0])
            {
                case "error": show = () => { presenter.DisplayErrorMessageDialog(first, parent); return null; }; break;
                case "error-subject": show = () => { presenter.DisplayErrorMessageDialog(first, second, parent); return null; }; break;
                case "error-links":
                    // Each part is "text" or "text=link".
                    List<HyperlinkedText> parts = rest.Select(p => p.Split(new[] { '=' }, 2))
                        .Select(p => new HyperlinkedText { Text = p[0], Link = p.ElementAtOrDefault(1) }).ToList();
                    show = () => { presenter.DisplayErrorMessageDialog(parts); return null; };
                    break;
                case "message":
                    // Enum.Parse throws if the first argument is not a ButtonSelector name.
                    ButtonSelector buttons = (ButtonSelector)Enum.Parse(typeof(ButtonSelector), first);
                    show = () => presenter.LaunchMessageDialog(buttons, second, rest.ElementAtOrDefault(2), parent);
                    break;
                case "new-features": show = () => { presenter.DisplayNewFeaturesDialog(parent); return null; }; break;
                case "waiting":
                    // With "waiting 3" the work sleeps 3000 ms and its result string is "finished
                    // after 3 s".
                    int seconds = int.Parse(first);
                    show = () => presenter.DisplayWaitingDialog(() => { Thread.Sleep(seconds * 1000); return "finished after " + seconds + " s"; }, parent);
                    break;
                case "question": show = () => presenter.LaunchQuestionMessageDialog(first, second, parent); break;
                case "alert": show = () => { presenter.DisplayAlertMessageDialog(first, second, parent); return null; }; break;
                case "wpf-alert":
                    // wpf-alert <title> <text> <answer>=<button text>... [help=<id>] [check=<text>]
                    var buttonPairs = new OrderedDictionary();
                    string helpID = null, checkText = null;
                    // Arguments from the third on; any key other than help or check must parse as
                    // a uint. The OrderedDictionary keeps the buttons in the order given, and a
                    // repeated answer number throws.
                    foreach (string[] pair in rest.Skip(2).Select(p => p.Split(new[] { '=' }, 2)))
                    {
                        if (pair[0] == "help") helpID = pair[1];
                        else if (pair[0] == "check") checkText = pair[1];
                        else buttonPairs.Add(uint.Parse(pair[0]), pair[1]);
                    }
                    show = () =>
                    {
                        // Passed by ref, so the printed value is whatever the dialog leaves in it.
                        bool? check = false;
                        uint answer = presenter.LaunchWPFAlertDialog(buttonPairs, second, first, IntPtr.Zero, Justify.Right, JustifyTo.Dialog, helpID,
                            id => Console.WriteLine("help center " + id), 0, true, parent, checkText, ref check);
                        return answer + ", checked " + check;
                    };
                    break;
                // Only the exact word "in-return" sets the flag.
                case "expired-session": show = () => presenter.DisplayExpiredSessionAlertMessageDialog(parent, first == "in-return"); break;
                case "barcode": show = () => { presenter.View2DBarcodeDialog(first, second); return null; }; break;
                case "web": show = () => { presenter.DisplayWebBrowser(first, second, 800, 600, parent); return null; }; break;
                // An unknown dialog kind returns 1 before anything is shown.
                default: return 1;
            }
            try
            {
                Console.WriteLine("answer: " + show());
            }
            catch (Exception ex) when (ex is TypeLoadException || (ex is FileNotFoundException f && f.FileName.StartsWith("PresentationFramework")))
            {
                // For example, "dialog alert T X" prints: alert dialog ("T", "X"): a WPF window,
                // followed by the exception message.
                Console.WriteLine("{0} dialog ({1}): a WPF window, which needs PresentationFramework ({2})",
                                  args[0], string.Join(", ", rest.Select(a => "\"" + a + "\"")), ex.Message);
                return 3;
            }
            return 0;
        }

        [HostCommand("self-help", "self-help [Property=value ...] [again]",
            "023 self-help host: the app fabric set up and the help host launched (product config, MD5 of AuthId); again: a second launch while it opens")]
        private static int SelfHelp(string[] args)
        {
            var presenter = new DialogPresenter();
            var data = new SelfHelpHostInitInfo();
            var sink = new TelemetrySink();
            // Each Property=value goes to the first of the three targets with that property, so
            // the self-help data and the sink's HfId are filled in place too. Only the
            // AppFabricInitInfo is used for initialization. "again" has no '=', so Properties
            // ignores it.
            presenter.InitializeAppFabricInfrastructure(Properties(args, new object[] { new AppFabricInitInfo(), data, sink }).OfType<AppFabricInitInfo>().First());
            DialogPresenter.TelemetrySink = sink;
            int launched = 0;
            // Runs on every telemetry event. The nested launch happens only on the first
            // HelpSystemLaunched event, so the event raised by that nested launch makes launched 2
            // and does not launch again.
            sink.Received = message =>
            {
                // A second Help click reaching the presenter while the help host opens.
                if (message == "HelpSystemLaunched" && ++launched == 1 && args.Contains("again"))
                {
                    Console.WriteLine("second launch: " + presenter.LaunchSelfHelpHost(data));
                }
            };
            Console.WriteLine("launch: " + presenter.LaunchSelfHelpHost(data));
            // Counts the launch events raised while the first launch ran, including any from the
            // nested launch.
            Console.WriteLine("help host launched {0} time(s)", launched);
            presenter.CloseSelfHelpHost();
            presenter.ShutdownSelfHelpHost();
            return 0;
        }

        [HostCommand("screen-share", "screen-share [Property=value ...]", "023 screen share launched for a product (SmartLookInitInfo)")]
        private static int ScreenShare(string[] args)
        {
            DialogPresenter.TelemetrySink = new TelemetrySink();
            // Element 0 is the SmartLookInitInfo that Properties filled in place.
            Console.WriteLine("launch: " + new DialogPresenter().LaunchSmartLook((SmartLookInitInfo)Properties(args, new object[] { new SmartLookInitInfo() })[0]));
            return 0;
        }

        [HostCommand("pay-by-refund", "pay-by-refund <url> [Property=value ...]",
            "023 pay-by-refund widget launched: its URL (CAN, product code 11 basic / 07) and configuration")]
        private static int PayByRefund(string[] args)
        {
            // args[0] is the widget URL, so only the remaining arguments are treated as
            // properties.
            new DialogPresenter().InitializeAppFabricInfrastructure((AppFabricInitInfo)Properties(args.Skip(1), new object[] { new AppFabricInitInfo() })[0]);
            Console.WriteLine("launch: " + DialogPresenter.LaunchPayByRefundWidget(args[0]));
            return 0;
        }

        /// <summary>
        /// Sets each "Property=value" argument on the first of the targets that has the property; prints the
        /// presenter's log from here on.
        /// </summary>
        private static object[] Properties(IEnumerable<string> args, object[] targets)
        {
            // Adds a console listener on every call, so the presenter's trace output is printed
            // from here on.
            Trace.Listeners.Add(new ConsoleTraceListener());
            // Splits at the first '=' only, so a value may itself contain '='.
            foreach (string[] pair in args.Where(a => a.Contains('=')).Select(a => a.Split(new[] { '=' }, 2)))
            {
                // First throws InvalidOperationException when no target has a property of that
                // name.
                object target = targets.First(t => t.GetType().GetProperty(pair[0]) != null);
                var property = target.GetType().GetProperty(pair[0]);
                // The string is converted to the property's type, so "Port=8080" sets an int
                // property to 8080.
                property.SetValue(target, Convert.ChangeType(pair[1], property.PropertyType));
            }
            return targets;
        }
    }
}
