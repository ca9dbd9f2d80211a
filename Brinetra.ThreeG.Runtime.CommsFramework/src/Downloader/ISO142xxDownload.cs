/*
 * Each stage chains its tasks with ??, so a task runs only if every earlier task of that stage
 * returned no error. Each task goes through Run, which marks it Current, then Pass or Fail, and
 * turns any exception into an Error. In DownloadTune, the download task and the verify task share
 * one block list: the download task fills it from the files and the verify task reads it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Runtime.CommsFramework.Download;
using Brinetra.ThreeG.Runtime.CommsFramework.Download.Binary;
using Brinetra.ThreeG.Runtime.CommsFramework.Download.IntelHex;
using Brinetra.ThreeG.Utilities.Endianness;
using Brinetra.ThreeG.Runtime.CommsFramework.Download.SRecord;
using Brinetra.ThreeG.Runtime.CommsFramework.Downloader.BlockExtractor;
using Brinetra.ThreeG.Runtime.CommsFramework.Services;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Downloader
{
    /// <summary>
    /// Programs an ECU through its ISO 14229 / KWP2000 services. The database names it once for
    /// each stage of the ECU's downloader: before the download it opens the programming session
    /// ($10 $02) and runs the ECU's security access; the download writes every data block of the
    /// files (Intel HEX, S-record, else binary from address 0) by $34 request download, $36
    /// transfer data and $37 transfer exit, then reads the blocks back ($23) to verify them;
    /// afterwards it resets the ECU ($11).
    /// </summary>
    public class ISO142xxDownload : DownloadStage
    {
        /// <summary>
        /// Session type passed to StartDiagnosticSession before security access.
        /// </summary>
        private const byte ProgrammingSession = 0x02;
        /// <summary>
        /// Number of bytes read back for each ReadMemory call; the last chunk of a block may be
        /// shorter.
        /// </summary>
        private const int VerifyLength = 0x80;

        /// <summary>
        /// The cast throws if Services is another service type, but every use is inside a Run step,
        /// so the exception becomes a failed task.
        /// </summary>
        private ISO142xxBaseServices Iso
        {
            get { return (ISO142xxBaseServices)Services; }
        }

        public override Error PreDownload()
        {
            return Run(ProgrammingTasks.INITIALISING_DOWNLOAD, () => Iso.StartDiagnosticSession(ProgrammingSession).Error)
                ?? Run(ProgrammingTasks.SECURITY_ACCESS, Services.DoSecurityAccessRoutine);
        }

        public override Error DownloadTune()
        {
            List<DataBlock> blocks = new List<DataBlock>();
            // Select with FirstOrDefault is lazy, so it stops at the first block that fails and
            // later blocks are not written. Verification runs only after every block was written.
            return Run(ProgrammingTasks.DOWNLOADING_PROGRAM, () => ReadFiles(blocks) ?? blocks.Select(Write).FirstOrDefault(e => e != null))
                ?? Run(ProgrammingTasks.VERIFYING_DOWNLOAD, () => blocks.Select(Verify).FirstOrDefault(e => e != null));
        }

        public override Error PostDownload()
        {
            return Run(ProgrammingTasks.RESETTING_ECU, () => Iso.ECUReset(ISO142xxBaseServices.ResetMode.Hard).Error);
        }

        /// <summary>
        /// Runs one task, its state Current, then Pass or Fail.
        /// </summary>
        private Error Run(ProgrammingTasks task, Func<Error> step)
        {
            SetTaskState(task, ProgrammingTaskStateType.Current, task.ToString());
            Error error;
            try
            {
                error = step();
            }
            catch (Exception ex)
            {
                // An exception from a file read or a service call becomes an Error here, so the
                // stage still returns normally.
                error = new Error(ex, ErrorLevel.Error, ErrorNumberType.E_UNABLE_TO_PROCESS_DATASET_FILE, ex.Message, string.Empty);
            }

            SetTaskState(task, error == null ? ProgrammingTaskStateType.Pass : ProgrammingTaskStateType.Fail, error == null ? task.ToString() : error.ErrorDescription);
            return error;
        }

        private Error ReadFiles(List<DataBlock> blocks)
        {
            // A null Files is treated as empty, which ends in the "No data to download" error.
            foreach (string path in Files ?? new string[0])
            {
                string extension = Path.GetExtension(path).ToLowerInvariant();
                // Only the extension picks the format. ".hex" is Intel HEX, anything starting ".s"
                // (e.g. ".s19") or ".mot" is S-record, and any other extension is binary with no
                // extractor.
                using (DataFile file = extension == ".hex" ? new IntelHexFile(path, new HexRecordDataExtractor())
                                     : extension.StartsWith(".s") || extension == ".mot" ? (DataFile)new SRecordFile(path, new SRecordDataExtractor())
                                     : new BinaryFile(path, null))
                {
                    Error error = file is BinaryFile ? ((BinaryFile)file).Read() : file.ReadBlocks();
                    if (error != null)
                    {
                        return error;
                    }

                    // The blocks are copied out before the using block disposes the file's reader.
                    blocks.AddRange(file.Blocks);
                }
            }

            return blocks.Count > 0 ? null : new Error(null, ErrorLevel.Error, ErrorNumberType.E_DATASET_FILE_NOT_EXIST, "No data to download", string.Empty);
        }

        /// <summary>
        /// Downloads one block in transfers of the length the ECU accepts.
        /// </summary>
        private Error Write(DataBlock block)
        {
            byte[] data = block.Data;
            // Sends 0x00 and then 0x44 (ISO 14229: 4-byte size, 4-byte address), followed by the
            // big-endian address and length. For example, address 0x8000 with 256 bytes gives 00
            // 44 00 00 80 00 00 00 01 00.
            Transaction transaction = Iso.RequestDownload(new byte[] { 0x00, 0x44 }.Concat(EndianBitConverter.Big.GetBytes(block.Address)).Concat(EndianBitConverter.Big.GetBytes((uint)data.Length)).ToArray());
            if (transaction.Error != null)
            {
                return transaction.Error;
            }

            byte[] answer = transaction.ResponsePayload.Data;
            int maxLength = 0;
            // The high nibble of answer[1] is the count of the bytes from answer[2] that hold the
            // maximum length, read big-endian. For example, 0x20, 0x01, 0x02 gives 0x0102 = 258.
            for (int i = 0; i < answer[1] >> 4; i++)
            {
                maxLength = (maxLength << 8) | answer[2 + i];
            }

            byte sequence = 1;
            // Each transfer carries maxLength - 2 data bytes. With 258 and 600 bytes this gives
            // transfers of 256, 256 and 88 bytes, with sequence numbers 1, 2 and 3. Because
            // sequence is a byte, it wraps from 255 to 0.
            for (int offset = 0; offset < data.Length; offset += maxLength - 2, sequence++)
            {
                // A cancel returns before transfer exit is sent for the block.
                if (UserCancelledDownload)
                {
                    return new Error(null, ErrorLevel.Error, ErrorNumberType.DownloadDataBlockError, "Download cancelled", string.Empty);
                }

                transaction = Iso.TransferData(new[] { sequence }.Concat(data.Skip(offset).Take(maxLength - 2)).ToArray());
                if (transaction.Error != null)
                {
                    return transaction.Error;
                }

                ReportStatus(ProgrammingTasks.DOWNLOADING_PROGRAM, string.Format("0x{0:X6}: {1}/{2}", block.Address, Math.Min(offset + maxLength - 2, data.Length), data.Length));
            }

            // Each block gets its own request download and transfer exit.
            return Iso.RequestTransferExit().Error;
        }

        private Error Verify(DataBlock block)
        {
            byte[] data = block.Data;
            for (int offset = 0; offset < data.Length; offset += VerifyLength)
            {
                byte[] read;
                int length = Math.Min(VerifyLength, data.Length - offset);
                Error error = Services.ReadMemory((int)block.Address + offset, length, out read);
                if (error != null)
                {
                    return error;
                }

                // The first chunk that differs from the data ends verification, and the error
                // names that chunk's address.
                if (!read.SequenceEqual(data.Skip(offset).Take(length)))
                {
                    return new Error(null, ErrorLevel.Error, ErrorNumberType.DownloadDataBlockError, string.Format("The ECU holds other data at 0x{0:X6}", block.Address + offset), string.Empty);
                }
            }

            return null;
        }
    }
}
