/*
 * Each test feeds a small file through one of the download readers and checks the blocks it gives
 * back. A block is one unbroken run of bytes with a start address, a length and its data. Intel
 * HEX and S-record text comes from memory, and binary data from a temporary file. ReadBlocks and
 * Read return null on success, so each read is asserted null before Blocks is checked.
 */
using System.IO;
using System.Text;
using Brinetra.ThreeG.Runtime.CommsFramework.Download;
using Brinetra.ThreeG.Runtime.CommsFramework.Download.Binary;
using Brinetra.ThreeG.Runtime.CommsFramework.Download.IntelHex;
using Brinetra.ThreeG.Runtime.CommsFramework.Download.SRecord;
using Brinetra.ThreeG.Runtime.CommsFramework.Downloader.BlockExtractor;
using Xunit;

namespace Tests.Comms
{
    public class DataFileTests
    {
        private static Stream Text(params string[] lines)
        {
            // Records are joined with CRLF and encoded as ASCII, so the reader gets them as a text
            // file would hold them.
            return new MemoryStream(Encoding.ASCII.GetBytes(string.Join("\r\n", lines)));
        }

        [Fact]
        public void AnIntelHexFileGivesABlockAtItsExtendedAddress()
        {
            // The type 04 record sets the upper address to 0x0001, so data at offset 0x0200 lands
            // at 0x00010200. The next record starts at 0x0210, right after the first sixteen
            // bytes, so both join into one block of 18 bytes ending in 0xBB.
            DataFile file = new IntelHexFile(Text(":020000040001F9", ":10020000000102030405060708090A0B0C0D0E0F76", ":02021000AABB87", ":00000001FF"), new HexRecordDataExtractor());
            Assert.Null(file.ReadBlocks());
            Assert.Single(file.Blocks);
            Assert.Equal(0x00010200u, file.Blocks[0].Address);
            Assert.Equal(18, file.Blocks[0].Length);
            Assert.Equal(0xBB, file.Blocks[0].Data[17]);
        }

        [Fact]
        public void AnIntelHexAddressGapStartsANewBlockAtTheRecordsAddress()
        {
            // The second record starts at 0x0300 rather than 0x0210, so its two bytes open a
            // second block there.
            DataFile file = new IntelHexFile(Text(":020000040001F9", ":10020000000102030405060708090A0B0C0D0E0F76", ":02030000AABB96", ":00000001FF"), new HexRecordDataExtractor());
            Assert.Null(file.ReadBlocks());
            Assert.Equal(2, file.Blocks.Count);
            Assert.Equal(16, file.Blocks[0].Length);
            Assert.Equal(0x00010300u, file.Blocks[1].Address);
            Assert.Equal(new byte[] { 0xAA, 0xBB }, file.Blocks[1].Data);
        }

        [Fact]
        public void AnIntelHexSegmentAddressIsAddedToTheFirstDataOffset()
        {
            // The type 02 segment 0x1000 times 16 gives 0x10000, and adding the offset 0x0200
            // gives 0x00010200.
            DataFile file = new IntelHexFile(Text(":020000021000EC", ":10020000000102030405060708090A0B0C0D0E0F76", ":00000001FF"), new HexRecordDataExtractor());
            Assert.Null(file.ReadBlocks());
            Assert.Equal(0x00010200u, file.Blocks[0].Address);
        }

        [Fact]
        public void AnSRecordFileGivesOneBlockUpToItsTermination()
        {
            // The S0 header adds no data. The second S1 record starts at 0x1008, just after the
            // first one's eight bytes, so the ten bytes make one block.
            DataFile file = new SRecordFile(Text("S00600004844521B", "S10B10000001020304050607C8", "S10510080102DF", "S9030000FC"), new SRecordDataExtractor());
            Assert.Null(file.ReadBlocks());
            Assert.Single(file.Blocks);
            Assert.Equal(0x1000u, file.Blocks[0].Address);
            Assert.Equal(new byte[] { 0, 1, 2, 3, 4, 5, 6, 7, 1, 2 }, file.Blocks[0].Data);
        }

        [Fact]
        public void ABadSRecordChecksumIsAnError()
        {
            // This is the first S1 record of the test above with its last checksum byte one
            // higher. The read fails and no partial block is kept.
            DataFile file = new SRecordFile(Text("S10B10000001020304050607C9", "S9030000FC"), new SRecordDataExtractor());
            Assert.NotNull(file.ReadBlocks());
            Assert.Empty(file.Blocks);
        }

        [Fact]
        public void ABinaryFileIsOneBlock()
        {
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, new byte[] { 9, 8, 7 });
            try
            {
                BinaryFile file = new BinaryFile(path, null);
                Assert.Null(file.Read());
                Assert.Equal(new byte[] { 9, 8, 7 }, file.Blocks[0].Data);
                file.Dispose();
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
