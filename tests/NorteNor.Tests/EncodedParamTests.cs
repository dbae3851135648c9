/*
 * xUnit checks that command and test URL parameters survive being written to text and read back,
 * that app command names map to data commands in any letter case, and that text which is no
 * encoded parameter leaves empty defaults.
 */
using System;
using NorteNor.CaldeliaModel;
using NorteNor.Cmd;
using NorteNor.Common;
using Xunit;

namespace NorteNor.Tests
{
    public class EncodedParamTests
    {
        [Fact]
        public void CommandParamRoundTripsThroughItsUrlText()
        {
            // The arguments are command, terminal number, label id, then the values V1 to V3 in
            // order.
            var sent = new M_CmdParam("upload", 7, "label-1", "a.png", "True", "2026-12-14");
            var got = new M_CmdParam();
            got.init_urlparam(sent.to_urlparam());

            Assert.Equal("upload", got.CMD);
            Assert.Equal(7, got.TERMINAL);
            Assert.Equal("label-1", got.LABELID);
            Assert.Equal("a.png", got.getValue(Gkey.V1));
            // A value is expected under both its Gkey name and its number, so V1 and 1 give the
            // same item.
            Assert.Equal("a.png", got.getValue(1));
            Assert.Equal("True", got.getValue(2));
            Assert.Equal("2026-12-14", got.getValue(Gkey.V3));
            Assert.Equal("2026-12-14", got.getValue(3));
            // CMDDATE is not passed in; it is expected to be set to about the current time, within
            // a minute.
            Assert.True(Math.Abs((DateTime.Now - got.CMDDATE).TotalMinutes) < 1);
        }

        [Fact]
        public void AppCommandMapsToItsDataCommandInAnyCase()
        {
            Assert.Equal(Gxcmd.CMD_TURN_ON_LED, B_Cmd.AppCmd2DataCmd("TurnOnLed"));
            Assert.Equal(Gxcmd.CMD_SHOW_PIG_DATA, B_Cmd.AppCmd2DataCmd("SHOWPIGDATA"));
            Assert.Equal("", B_Cmd.AppCmd2DataCmd("nosuchcommand"));
        }

        [Fact]
        public void UrlParamRoundTripsEveryField()
        {
            // The values hold a space, a plus, a slash and Chinese characters, all of which the
            // round trip must keep unchanged.
            var sent = new M_ComTestUspa
            {
                lmguid = "g-1", lmid = 4, kdguid = "k 2+", kdlmid = 9,
                pano = 3, panolst = "1,2,3", userid = "张三", cid = "c/5"
            };
            var got = new M_ComTestUspa(sent.to_Uspa());

            Assert.Equal(sent.lmguid, got.lmguid);
            Assert.Equal(sent.lmid, got.lmid);
            Assert.Equal(sent.kdguid, got.kdguid);
            Assert.Equal(sent.kdlmid, got.kdlmid);
            Assert.Equal(sent.pano, got.pano);
            Assert.Equal(sent.panolst, got.panolst);
            Assert.Equal(sent.userid, got.userid);
            Assert.Equal(sent.cid, got.cid);
        }

        [Fact]
        public void TextThatIsNoEncodedParamGivesEmptyFields()
        {
            var got = new M_ComTestUspa("not an encoded parameter");

            Assert.Equal("", got.lmguid);
            Assert.Equal(0, got.lmid);
            Assert.Equal("", got.userid);
            Assert.Equal("", got.cid);
        }
    }
}
