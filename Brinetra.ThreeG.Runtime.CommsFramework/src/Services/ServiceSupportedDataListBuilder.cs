/*
 * Builds a flat byte list by walking numbered configuration entries, sending each described
 * request through a caller-supplied delegate and appending a fixed slice of the response. Keys are
 * ConfigItem plus a two-digit index. Each value gives the request, the expected response prefix
 * and an offset and count. It may also give a bit condition or sub-commands that are sent only
 * when bits in the parent's response are set. Skipped or failed entries append zeros of the same
 * length, so each entry keeps a fixed position for later GetBitData and GetByteData lookups.
 */
using Brinetra.ThreeG.DataTypes.Errors;
using Brinetra.ThreeG.Utilities.Comparison;
using Brinetra.ThreeG.Utilities.Conversion;
using Brinetra.ThreeG.Runtime.CommsFramework.Configurations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Brinetra.ThreeG.Runtime.CommsFramework.Services
{
    public class ServiceSupportedDataListBuilder
    {
        /// <summary>
        /// Sends one request given its id byte and data bytes; only Error and ResponsePayload.Data
        /// of the result are read.
        /// </summary>
        public delegate Transaction ReqDiagInfo(byte reqId, byte[] reqData);

        protected bool _haltOnError;
        protected Configuration _config;

        protected string _configItem;
        protected int _configIndex;

        /// <summary>
        /// Request of the entry being processed, parsed from the first field; cleared before each
        /// entry.
        /// </summary>
        protected byte _reqId;
        protected byte[] _reqData;

        /// <summary>
        /// Expected response prefix and the slice to keep, taken from the second and third fields
        /// of the entry.
        /// </summary>
        protected byte[] _rspId;
        protected int _rspOffset;
        protected int _rspCount;

        /// <summary>
        /// Sub-command state: the parsed triples, the position of the next triple and the list
        /// length at which the parent's response starts.
        /// </summary>
        protected bool _subCmdExist;
        protected int _subCmdIndex;
        protected int _subCmdOffset;
        protected string[] _subCmdList;

        /// <summary>
        /// Collected response bytes; bit conditions and sub-command offsets refer to positions in
        /// this list.
        /// </summary>
        protected List<byte> _byteDataList = new List<byte>();

        /// <summary>
        /// failed ends the walk, valid sends a request, and contin reserves zero bytes without
        /// sending.
        /// </summary>
        protected enum RetValRsp
        {
            failed,
            valid,
            contin
        };

        /// <summary>
        /// When true, the first failing transaction ends the walk and is returned; when false, its
        /// slice is filled with zeros.
        /// </summary>
        public bool HaltOnError
        {
            get { return _haltOnError; }
            set { _haltOnError = value; }
        }

        public Configuration Config
        {
            get { return _config; }
            set { _config = value; }
        }

        public string ConfigItem
        {
            get { return _configItem; }
            set { _configItem = value; }
        }

        /// <summary>
        /// How far the walk has advanced through the numbered keys.
        /// </summary>
        public int ConfigIndex
        {
            get { return _configIndex; }
        }

        public int Count
        {
            get { return _byteDataList.Count; }
        }

        public ServiceSupportedDataListBuilder()
            : this(null)
        {
        }

        /// <summary>
        /// Config must be assigned before CreateDataList, since GetReqData reads it without a null
        /// check.
        /// </summary>
        public ServiceSupportedDataListBuilder(Configuration config)
        {
            _config = config;
            Reset();
        }

        public void Reset()
        {
            _haltOnError = false;

            // With index 0, the first key read is ServiceSupportLiveItemsCmd00.
            _configItem = "ServiceSupportLiveItemsCmd";
            _configIndex = 0;

            _reqId = 0;
            _reqData = null;

            _rspId = null;
            _rspOffset = 0;
            _rspCount = 0;

            _subCmdExist = false;
            // -1 marks that no sub-command list is active.
            _subCmdIndex = -1;
            _subCmdOffset = -1;
            _subCmdList = null;

            _byteDataList.Clear();
        }

        /// <summary>
        /// Repeats until SetReqData returns failed, which happens at the first missing or malformed
        /// key, or until a halting transaction error; returns that error or null.
        /// </summary>
        public virtual Error CreateDataList(ReqDiagInfo reqDiagInfo)
        {
            Error errorContainer = null;

            bool ok = true;

            while (ok == true)
            {
                RetValRsp retVal = SetReqData();

                switch (retVal)
                {
                    case RetValRsp.valid:
                        Transaction transaction = reqDiagInfo(_reqId, _reqData);

                        if (transaction.Error == null)
                        {
                            AddRspData(transaction.ResponsePayload.Data);
                        }
                        else
                        {
                            if (_haltOnError == true)
                            {
                                errorContainer = transaction.Error;
                                ok = false;
                            }
                            else
                            {
                                AddRspData(null);
                            }
                        }
                        break;
                    case RetValRsp.contin:
                        AddRspData(null);
                        break;
                    default:
                        ok = false;
                        break;
                }
            }

            return errorContainer;
        }

        /// <summary>
        /// Bit 0 is the least significant bit: for the byte 0x05, bit 2 gives true and bit 1 gives
        /// false. Positions out of range return false with value false.
        /// </summary>
        public bool GetBitData(int bytePos, int bitPos, out bool value)
        {
            bool valid = false;
            value = false;

            if (_byteDataList.Count > 0 && bytePos >= 0 && bytePos < _byteDataList.Count && bitPos >= 0 && bitPos < 8)
            {
                int temp = _byteDataList[bytePos];

                value = (Convert.ToBoolean((temp >> bitPos) & 1));
                valid = true;
            }

            return valid;
        }

        /// <summary>
        /// Returns false with value 0 when bytePos lies outside the collected list.
        /// </summary>
        public bool GetByteData(int bytePos, out byte value)
        {
            bool valid = false;
            value = 0;

            if (_byteDataList.Count > 0 && bytePos >= 0 && bytePos < _byteDataList.Count)
            {
                value = (_byteDataList[bytePos]);
                valid = true;
            }

            return valid;
        }

        /// <summary>
        /// Pending sub-commands of the last parent entry come first, then the next numbered entry.
        /// A sub-command whose bit is clear, or that starts with '#', gets its zero slice here and
        /// the loop moves to the next triple, so only a sendable sub-command is returned as valid.
        /// </summary>
        protected virtual RetValRsp SetReqData()
        {
            RetValRsp retVal = RetValRsp.failed;

            bool ok = true;
            _reqId = 0;
            _reqData = null;

            if (_subCmdExist == true)
            {
                while (ok == true)
                {
                    if (_subCmdIndex >= 0 && (_subCmdIndex + 2) < _subCmdList.Length)
                    {
                        int byteOffset = Convert.ToInt32(_subCmdList[_subCmdIndex]);
                        int bitOffset = Convert.ToInt32(_subCmdList[_subCmdIndex + 1]);
                        bool value = false;

                        // Offsets in each triple are relative to where the parent's own response
                        // bytes start; a position outside the list reads as a clear bit.
                        GetBitData(_subCmdOffset + byteOffset, bitOffset, out value);

                        // The sub-command key is the parent's key plus the third entry of the
                        // triple, because _configIndex stays on the parent while its sub-commands
                        // run.
                        retVal = GetReqData(_subCmdList[_subCmdIndex + 2]);

                        if (retVal == RetValRsp.valid || retVal == RetValRsp.contin)
                        {
                            if (value == true && retVal == RetValRsp.valid)
                            {
                                ok = false;
                                retVal = RetValRsp.valid;
                            }
                            else
                            {
                                AddRspData(null);
                                retVal = RetValRsp.failed;
                            }

                            _subCmdIndex += 3;
                        }
                        else
                        {
                            // A missing or malformed sub-command key returns failed with
                            // _subCmdExist still set, which ends CreateDataList.
                            ok = false;
                        }
                    }
                    else
                    {
                        // All triples are done: leave sub-command mode, move past the parent and
                        // fall through to read the next numbered entry in this same call.
                        _subCmdExist = false;

                        _subCmdIndex = -1;
                        _subCmdOffset = -1;
                        _configIndex++;

                        ok = false;
                    }
                }
            }

            if (_subCmdExist == false)
            {
                retVal = GetReqData(null);

                if (retVal == RetValRsp.valid || retVal == RetValRsp.contin)
                {
                    // An entry that has just opened sub-commands keeps its index so their keys are
                    // built from it; the index advances when the triples run out.
                    if (_subCmdExist == false)
                    {
                        _configIndex++;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Appends _rspCount bytes from _rspOffset when the response matches the expected prefix; a
        /// null or non-matching response appends zeros instead, and a count of 0 appends nothing.
        /// </summary>
        protected virtual bool AddRspData(byte[] rspData)
        {
            bool valid = false;
            byte[] rspDataTemp = null;

            if (_rspCount > 0)
            {
                if (rspData != null && rspData.Length >= _rspId.Length && CompareUtil.ByteArray(rspData, _rspId, _rspId.Length) == true)
                {
                    if (rspData.Length >= (_rspOffset + _rspCount))
                    {
                        rspDataTemp = rspData;
                    }
                    else
                    {
                        // A response shorter than offset plus count is copied into a zero-filled
                        // buffer: offset 2 and count 3 over a 4-byte response append bytes 2 and 3
                        // and then one zero.
                        rspDataTemp = new byte[(_rspOffset + _rspCount)];
                        rspData.CopyTo(rspDataTemp, 0);
                    }
                }

                AddRspData(rspDataTemp, _rspOffset, _rspCount);
            }

            return valid;
        }

        protected RetValRsp GetReqData(string subCmd)
        {
            RetValRsp retVal = RetValRsp.failed;

            // The index is zero-padded to two digits: index 5 with the default base gives
            // ServiceSupportLiveItemsCmd05.
            string configKey = string.Format("{0}{1,2:00}", _configItem, _configIndex);

            if (_subCmdExist == true)
            {
                configKey += subCmd;
            }

            if (_config.KeyExists(configKey) == true)
            {
                String[] reqData = _config[configKey].Split('|');

                // Entries must have 3 or 4 fields separated by '|'; any other shape, or a field
                // that is too short, returns failed.
                if (reqData.Length == 3 || reqData.Length == 4)
                {
                    if (
                        reqData[0].Length >= 2 && reqData[1].Length >= 2 &&
                        reqData[2].Length >= 3 && reqData[2].IndexOf(',') > 0 && reqData[2].Length > reqData[2].IndexOf(',')
                       )
                    {
                        // An entry starting with '#' sends no request, but its offset and count
                        // still reserve zero bytes.
                        if (reqData[0][0] == '#')
                        {
                            retVal = RetValRsp.contin;
                        }
                        else
                        {
                            // The first two characters are parsed as a hexadecimal request id and
                            // the rest becomes the request data; Convert.ToByte throws
                            // FormatException on non-hex text.
                            _reqId = Convert.ToByte(reqData[0].Substring(0, 2), 16);
                            _reqData = ConvertUtil.ToByteArray(reqData[0].Substring(2));
                            _rspId = ConvertUtil.ToByteArray(reqData[1]);

                            retVal = RetValRsp.valid;
                        }

                        int pos = reqData[2].IndexOf(',');

                        // The third field is offset,count: "2,3" keeps three bytes starting at
                        // response byte 2.
                        _rspOffset = Convert.ToInt32(reqData[2].Substring(0, pos));
                        _rspCount = Convert.ToInt32(reqData[2].Substring(pos + 1));

                        if (reqData.Length == 4)
                        {
                            int posStart = -1;
                            StringBuilder sb = new StringBuilder(reqData[3]);

                            posStart = reqData[3].IndexOf('[');

                            // An optional [byte,bit] condition checks an absolute position in the
                            // collected list; when that bit is clear or out of range the entry
                            // becomes contin and only zeros are added.
                            if (posStart > -1)
                            {
                                string[] indices = sb.ToString(posStart + 1, reqData[3].IndexOf(']') - (posStart + 1)).Split(',');

                                if (indices.Length == 2)
                                {
                                    int byteIndex = Convert.ToInt32(indices[0]);
                                    int bitIndex = Convert.ToInt32(indices[1]);

                                    bool result = false;
                                    GetBitData(byteIndex, bitIndex, out result);

                                    if (result == false)
                                    {
                                        retVal = RetValRsp.contin;
                                    }
                                }
                            }

                            // Sub-command lists are parsed only for numbered entries, so a
                            // sub-command cannot open its own sub-commands.
                            if (_subCmdExist == false)
                            {
                                posStart = reqData[3].IndexOf('{');

                                if (posStart > -1)
                                {
                                    // Turns "{0,1,A}{0,2,B}" into "0,1,A,0,2,B" by joining the
                                    // groups and dropping everything up to the first '{' and the
                                    // final character.
                                    sb.Replace("}{", ",");
                                    sb.Remove(0, posStart + 1);
                                    sb.Remove(sb.Length - 1, 1);

                                    _subCmdList = sb.ToString().Split(',');

                                    // Only a whole number of byteOffset, bitOffset, suffix triples
                                    // turns sub-commands on; _subCmdOffset records where the
                                    // parent's response will be appended.
                                    if (_subCmdList.Length != 0 && (_subCmdList.Length % 3) == 0)
                                    {
                                        _subCmdExist = true;
                                        _subCmdIndex = 0;
                                        _subCmdOffset = _byteDataList.Count;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// A null array appends count zeros so the slice keeps its length; a non-null array must
        /// hold at least offset plus count bytes.
        /// </summary>
        protected void AddRspData(byte[] data, int offset, int count)
        {
            if (data != null)
            {
                for (int i = offset; i < (offset + count); i++)
                {
                    _byteDataList.Add(data[i]);
                }
            }
            else
            {
                data = new byte[count];
                _byteDataList.AddRange(data);
            }
        }
    }
}
