/*
 * Three host commands exercise the web connector business model. One reads a JSON file into
 * QBConfiguration and prints it back re-serialized. One builds a SimpleAuthProvider over a new
 * BaseAuthData, initializes it, and prints its answers. One lists the response status codes and
 * two SDK error constants. Any thrown exception surfaces in Program.Main, which prints it and
 * returns 2.
 */
using System;
using System.IO;
using Intuit.QBDT.Webconnector.BusinessModel.Core;
using Intuit.QBDT.Webconnector.BusinessModel.Core.AuthProvider;
using Intuit.QBDT.Webconnector.BusinessModel.Core.Configurations;
using Intuit.QBDT.Webconnector.BusinessModel.Core.DataModel;
using Newtonsoft.Json;

namespace Host.Commands
{
    /// <summary>038 web connector business model: its configuration file, the simple sign-in provider, status codes.</summary>
    public static class WebconnectorBusinessModelCommands
    {
        /// <summary>The configuration file read into QBConfiguration (a missing required key throws).</summary>
        public static QBConfiguration ReadConfiguration(string path)
        {
            // The whole file is read into memory first, so a missing or unreadable path throws
            // before any deserializing happens.
            return JsonConvert.DeserializeObject<QBConfiguration>(File.ReadAllText(path));
        }

        [HostCommand("webconnector-config", "webconnector-config <file.json>", "038 web connector configuration JSON read into QBConfiguration, printed back")]
        private static int Config(string[] args)
        {
            // With no argument, args[0] throws IndexOutOfRangeException; printing the object back
            // shows the values deserializing actually filled.
            Console.WriteLine(JsonConvert.SerializeObject(ReadConfiguration(args[0]), Formatting.Indented));
            return 0;
        }

        [HostCommand("webconnector-auth", "webconnector-auth", "038 SimpleAuthProvider's answers: token valid, headers, days until sign-out")]
        private static int Auth(string[] args)
        {
            IAuthProvider provider = new SimpleAuthProvider(new BaseAuthData());
            provider.Initialize();
            var headers = provider.GetAuthHeaders();
            Console.WriteLine("IsTokenValid: " + provider.IsTokenValid());
            // A null header collection prints "none"; otherwise the entries are joined with ", ".
            Console.WriteLine("AuthHeaders: " + (headers == null ? "none" : string.Join(", ", headers)));
            Console.WriteLine("DaysUntilAutomaticSignOut: " + provider.GetDaysUntilAutomaticSignOut());
            return 0;
        }

        [HostCommand("webconnector-codes", "webconnector-codes", "038 response status codes and SDK error codes")]
        private static int Codes(string[] args)
        {
            foreach (ResponseStatusCodes code in Enum.GetValues(typeof(ResponseStatusCodes)))
                Console.WriteLine("{0} = {1}", code, (int)code);
            // X8 pads to eight uppercase hex digits, so a value of 1 would print as 0x00000001.
            Console.WriteLine("CouldNotOpenFenriVex = 0x{0:X8}", SDKErrorConstants.CouldNotOpenFenriVex);
            Console.WriteLine("MultipleInstanceOfFenriVexRunning = 0x{0:X8}", SDKErrorConstants.MultipleInstanceOfFenriVexRunning);
            return 0;
        }
    }
}
