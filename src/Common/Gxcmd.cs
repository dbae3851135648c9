/*
 * Thirteen string constants for data commands, each value equal to the name after its CMD_ prefix.
 */
namespace NorteNor.Common
{
    /// <summary>
    /// Data commands that B_Cmd.AppCmd2DataCmd maps the app commands to.
    /// </summary>
    public class Gxcmd
    {
        public const string CMD_SELECT_RFEA = "SELECT_RFEA";
        public const string CMD_SELECT_RFRAW = "SELECT_RFRAW";
        public const string CMD_KILL_CODE = "KILL_CODE";
        public const string CMD_CHANGE_REMOCON = "CHANGE_REMOCON";
        public const string CMD_REBOOT_TERMINAL = "REBOOT_TERMINAL";
        public const string CMD_CHANGE_NAME = "CHANGE_NAME";
        public const string CMD_DELIVERY_CMD = "DELIVERY_CMD";
        /// <summary>
        /// The tests expect the app command TurnOnLed, in any letter case, to map to
        /// CMD_TURN_ON_LED, and SHOWPIGDATA to CMD_SHOW_PIG_DATA.
        /// </summary>
        public const string CMD_TURN_ON_LED = "TURN_ON_LED";
        public const string CMD_TURN_OFF_LED = "TURN_OFF_LED";
        public const string CMD_TURN_OFF_SCREEN = "TURN_OFF_SCREEN";
        public const string CMD_TURN_ON_SCREEN = "TURN_ON_SCREEN";
        public const string CMD_SHOW_PIG_DATA = "SHOW_PIG_DATA";
        public const string CMD_AVR_BROADCAST_PARAM = "AVR_BROADCAST_PARAM";
    }
}
