/*
 * Round-trips command and ack sequences through an Ice BasicStream, and checks that a declared
 * size larger than the data fails on read. Everything is written into one stream and then read
 * back in the same order after pos(0) rewinds it.
 */
using IceInternal;
using UpDownCommandModule;
using Xunit;

namespace Backend.Tests
{
    public class UpDownCommandModuleTests
    {
        [Fact]
        public void CommandAndAckListsReadBackEqual()
        {
            var cmds = new[]
            {
                new COMMANDINFO { cmdclass = "价格调整", cmdparam = new string('p', 300), lastid = 1L << 40 },
                null,
            };
            var acks = new[] { new COMMANDACK { lastid = 7, cmddirect = 2, cmdresult = "ok" } };
            var os = new BasicStream();
            COMMANDLISTHelper.write(os, cmds);
            COMMANDACKLISTHelper.write(os, acks);
            // A null list is written as size 0 and reads back as an empty array, not null.
            COMMANDACKLISTHelper.write(os, null);
            os.pos(0);

            var cmds2 = COMMANDLISTHelper.read(os);
            var acks2 = COMMANDACKLISTHelper.read(os);
            var none = COMMANDACKLISTHelper.read(os);

            Assert.Equal(2, cmds2.Length);
            Assert.Equal(("价格调整", new string('p', 300), 1L << 40), (cmds2[0].cmdclass, cmds2[0].cmdparam, cmds2[0].lastid));
            Assert.Equal(("", "", 0L), (cmds2[1].cmdclass, cmds2[1].cmdparam, cmds2[1].lastid));
            Assert.Equal((7L, 2, "ok"), (acks2[0].lastid, acks2[0].cmddirect, acks2[0].cmdresult));
            Assert.Empty(none);
        }

        [Fact]
        public void TruncatedListFailsOnItsSize()
        {
            var os = new BasicStream();
            // a list that says two acks but holds one: two acks need at least 2 * 13 bytes
            os.writeSize(2);
            // Only one default ack follows the size of 2, so the read fails on the size before it
            // reaches a second element.
            new COMMANDACK().write__(os);
            os.pos(0);
            Assert.Throws<Ice.UnmarshalOutOfBoundsException>(() => COMMANDACKLISTHelper.read(os));
        }
    }
}
