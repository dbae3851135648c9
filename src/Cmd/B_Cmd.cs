/*
 * Turns an application command name into its Gxcmd command constant. The name is matched without
 * regard to case, and a name that is not in the table gives an empty string.
 */
using System;
using System.Web;

using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using System.Data.SqlClient;



using Microsoft.AspNet.SignalR.Client;

using Microsoft.AspNet.SignalR.Client.Hubs;
using Microsoft.AspNet.SignalR.Client.Http;


using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;



using NorteNor.Encode;
using NorteNor.Common;

namespace NorteNor.Cmd
{
    public class B_Cmd
    {

        public static string AppCmd2DataCmd(string appcmd)
        {
            string cmd = "";

            // ToLower uses the current culture. A null name throws here before any matching
            // happens.
            string appcmd_lower = appcmd.ToLower();
            switch (appcmd_lower)
            {
                case "sendrfea": cmd = Gxcmd.CMD_SELECT_RFEA; break;
                case "sendrfraw": cmd = Gxcmd.CMD_SELECT_RFRAW; break;
                case "killcode": cmd = Gxcmd.CMD_KILL_CODE; break;
                case "changeremocon": cmd = Gxcmd.CMD_CHANGE_REMOCON; break;
                case "rebootterminal": cmd = Gxcmd.CMD_REBOOT_TERMINAL; break;
                case "changename": cmd = Gxcmd.CMD_CHANGE_NAME; break;
                case "deliverycommand": cmd = Gxcmd.CMD_DELIVERY_CMD; break;
                case "turnonled": cmd = Gxcmd.CMD_TURN_ON_LED; break;
                case "turnoffled": cmd = Gxcmd.CMD_TURN_OFF_LED; break;
                case "turnoffscreen": cmd = Gxcmd.CMD_TURN_OFF_SCREEN; break;
                case "turnonscreen": cmd = Gxcmd.CMD_TURN_ON_SCREEN; break;
                case "showpigdata": cmd = Gxcmd.CMD_SHOW_PIG_DATA; break;
                case "parambroadcastavr": cmd = Gxcmd.CMD_AVR_BROADCAST_PARAM; break;

            }
            // The value stays empty when no case matched, so callers can test for an empty string
            // to reject names they don't know.
            return cmd;
        }
    }
}
