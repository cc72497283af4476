// Stand-in for the TORVILOR module's native service, the Java class com.torvilor.modu.ModuHelper
// (sign-in, real-name check, anti-addiction). FileUtils.Start registers it, as the native SDK comes
// up with the game. It answers through SendMessage to the game's "AntiAddictSystem" object:
// doIdAuth accepts an ID number of 17 digits and a check digit or X (IdAuthSuccess), and refuses any
// other (IdAuthFailed); clearData drops the record and answers ClearDataFinish. isAllowIdAuth is true
// until an ID was accepted; isAllowWriteOff is true. Send delivers what the service pushes on its
// own (PlayRestricted, JuvenilesAntiAddictNotify).
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace TORVILOR
{
    public static class ModuHelper
    {
        public const string ClassName = "com.torvilor.modu.ModuHelper";
        static bool verified;

        static ModuHelper() { Engine.Resetting += () => verified = false; }

        public static void Register() => AndroidJavaObject.Register(ClassName, Answer);

        public static void Send(string message) => GameObject.Find("AntiAddictSystem")?.SendMessage(message);

        static object Answer(string method, object[] args)
        {
            switch (method)
            {
                case "isAllowIdAuth": return !verified;
                case "isAllowWriteOff": return true;
                case "doIdAuth":
                    bool ok = Regex.IsMatch((string)JObject.Parse((string)args[0])["idNum"], @"^\d{17}[\dX]$");
                    verified |= ok;
                    Send(ok ? "IdAuthSuccess" : "IdAuthFailed");
                    break;
                case "clearData":
                    verified = false;
                    Send("ClearDataFinish");
                    break;
            }
            return null;
        }
    }
}
