/*
 * Exchanges command frames with a USB acquisition device and turns the stream reply into four
 * channels of samples. Each method builds a request from IoCtrlPackage.ToRequestArray(),
 * overwrites byte 0 with a command code, and writes 64 bytes. It then reads a 4096-byte reply,
 * through the FTDI FT_Write/FT_Read calls on HandleFT or through the VS object when IsDemoMode is
 * set. Only the stream read decodes its reply: header bytes give a per-slot sample count, a packet
 * index and a channel mask. The samples become DataPacket arrays that are offset-corrected and
 * clamped to 0..4095. The stream read keeps StreamPacketIndex between calls, so successive reads
 * depend on the previous one. A failed stream read calls IoRecover and DataTransferStreamStart and
 * returns null, while a failed cancel throws.
 */
using System;
using System.Windows.Forms;

namespace IXVOTIX
{
    public partial class IoManager
    {
        /// <summary>
        /// Returns one DataPacket per call, or null when the transfer fails or the reply indexes
        /// outside the buffer. Callers must handle null. Each call also updates StreamPacketIndex,
        /// which the next call uses to decide how much of the reply is new.
        /// </summary>
        private DataPacket DataTransferStreamRead()
        {
            // calls DataTransferStreamStart(); at the end if data is corrupted
            try
            {
                FT_STATUS ftStatus = FT_STATUS.FT_OK;
                // The request is always 64 bytes and the reply 4096. The status check after the
                // read requires both counts to match exactly, so a short read is treated as a
                // corrupt frame.
                uint BytesToWrite = 64;
                uint BytesToRead = 4096;
                uint BytesReturned = 0;
                uint BytesRead = 0;
                byte[] OutputBufferFT = new byte[BytesToWrite];
                byte[] InputBufferFT = new byte[BytesToRead];
                lock (new object())
                {
                    // The buffer allocated above is replaced by the array from ToRequestArray().
                    // FT_Write still sends BytesToWrite (64) bytes from it.
                    OutputBufferFT = IoCtrlPackage.ToRequestArray();
                    // Only the command byte differs between the stream read, cancel and multimeter
                    // requests. The remaining bytes come from the current IoCtrlPackage settings.
                    OutputBufferFT[0] = IoControlPackage.STREAM_READ_REQUEST; // stream read command
                    // VS.Write returns only a status, so the full count is assumed here. In demo
                    // mode the length check below can fail only through ftStatus.
                    if (IsDemoMode)
                    {
                        BytesReturned = BytesToWrite;
                        ftStatus = VS.Write(OutputBufferFT);
                    }
                    else
                    {
                        ftStatus = FTDI.FT_Write(HandleFT, OutputBufferFT, BytesToWrite, ref BytesReturned);
                    }
                }
                // Demo mode likewise assumes a full 4096-byte read, and VS.Read fills
                // InputBufferFT in place.
                if (IsDemoMode)
                {
                    BytesRead = BytesToRead;
                    ftStatus = VS.Read(InputBufferFT);
                }
                else
                {
                    ftStatus = FTDI.FT_Read(HandleFT, InputBufferFT, BytesToRead, ref BytesRead);
                }
                // Any non-OK status or partial write/read leads to the same recovery. The device
                // is recovered and the stream restarted before returning null, so the next call
                // starts on a fresh stream.
                if ((ftStatus != FT_STATUS.FT_OK) || (BytesToWrite != BytesReturned) || (BytesToRead != BytesRead))
                {
                    IoRecover();
                    DataTransferStreamStart();
                    return null;
                }
                // Bytes 4 and 5 form a little-endian count of samples per slot. For example, 0x10,
                // 0x00 gives 16, and 0x00, 0x01 gives 256.
                int VisiblePackageCount = InputBufferFT[4] + (InputBufferFT[5] << 8);
                // A floor of 2 keeps at least two samples per slot even when the header reports 0
                // or 1.
                if (VisiblePackageCount < 2) VisiblePackageCount = 2;
                // Samples start after a 96-byte header. The 4000 bytes that follow (96 + 25 × 160
                // = 4096) are treated as 25 slots of 160 bytes each.
                int BufferOffset = 96;
                // Byte 6 is a slot index kept by the device. Its difference from the index stored
                // on the previous call tells how many slots are new since then.
                int ibfIndexChange = InputBufferFT[6] - StreamPacketIndex;
                // The index is stored before decoding, so a later IndexOutOfRangeException still
                // leaves the new value in place for the next call.
                StreamPacketIndex = InputBufferFT[6];
                // A negative difference means the byte index went backwards. The last (25 +
                // change) slots are read, starting after the first (−change) slots. Example:
                // previous 20, now 3 gives a change of −17. The code reads 8 slots from offset 96
                // + 17 × 160 = 2816.
                if (ibfIndexChange < 0)
                {
                    VisiblePackageCount *= (25 + ibfIndexChange);
                    BufferOffset += (-ibfIndexChange) * 160;
                }
                else if (ibfIndexChange == 0)
                {
                    // When the index is unchanged, all 25 slots are read from the start of the
                    // sample area at offset 96.
                    VisiblePackageCount *= 25;
                    BufferOffset = BufferOffset;
                }
                else if (ibfIndexChange > 0)
                {
                    // A positive change reads only the last `change` slots. Example: change 5
                    // gives 5 × count samples starting at 96 + 20 × 160 = 3296. A change above 25
                    // moves the offset below 96.
                    VisiblePackageCount *= ibfIndexChange;
                    BufferOffset += (25 - ibfIndexChange) * 160;
                }
                // Every channel array has the same length, the total sample count computed above.
                // The decode loops index all four arrays with one counter.
                double[] CHA = new double[VisiblePackageCount];
                double[] CHB = new double[VisiblePackageCount];
                double[] CHC = new double[VisiblePackageCount];
                double[] CHD = new double[VisiblePackageCount];
                // Channels absent from the mask keep 2047.5, the midpoint of the 0..4095 range, so
                // they plot as a flat mid-scale line.
                for (int i = 0; i < CHA.Length; i++)
                {
                    CHA[i] = 2047.5;
                    CHB[i] = 2047.5;
                    CHC[i] = 2047.5;
                    CHD[i] = 2047.5;
                }
                // The low nibble of byte 1 is a channel mask: 0x1 is A, 0x2 is B, 0x4 is C and 0x8
                // is D. Combinations select interleaved layouts. A mask of 0 matches no case, so
                // all four channels stay at mid-scale.
                switch (InputBufferFT[1] & 0x0F)
                {
                    case 0x1: //BIN,CHA,CH,T
                        // Byte 3 picks the sample width. Above the channel count (1 here), each
                        // sample is two bytes, low then high. Otherwise each sample is one byte
                        // scaled up to the 12-bit range.
                        if (InputBufferFT[3] > 1)
                        {
                            for (int i = 0; i < CHA.Length; i++)
                            {
                                // 16-bit example: bytes 0x34, 0x12 give 0x1234 = 4660, which the
                                // next line clamps to 4095. Bytes 0xFF, 0x07 give 2047.
                                CHA[i] = InputBufferFT[2 * i + BufferOffset] + (InputBufferFT[2 * i + 1 + BufferOffset] << 8);
                                if (CHA[i] > 4095) CHA[i] = 4095;
                                if (CHA[i] < 0) CHA[i] = 0;
                            }
                        }
                        else
                        {
                            for (int i = 0; i < CHA.Length; i++)
                            {
                                // 8-bit example: byte 0x80 gives 16 × 128.5 = 2056, byte 0 gives
                                // 8, and byte 255 gives 4088. The +0.5 centres each byte within
                                // its 16-count step.
                                CHA[i] = 16 * (InputBufferFT[i + BufferOffset] + 0.5d);
                                if (CHA[i] > 4095) CHA[i] = 4095;
                                if (CHA[i] < 0) CHA[i] = 0;
                            }
                        }
                        break;
                    // Same layout as the single-channel A case, with the samples going to CHB.
                    case 0x2: //BIN,CHB,CH,T
                        if (InputBufferFT[3] > 1)
                        {
                            for (int i = 0; i < CHB.Length; i++)
                            {
                                CHB[i] = InputBufferFT[2 * i + BufferOffset] + (InputBufferFT[2 * i + 1 + BufferOffset] << 8);
                                if (CHB[i] > 4095) CHB[i] = 4095;
                                if (CHB[i] < 0) CHB[i] = 0;
                            }
                        }
                        else
                        {
                            for (int i = 0; i < CHB.Length; i++)
                            {
                                CHB[i] = 16 * (InputBufferFT[i + BufferOffset] + 0.5d);
                                if (CHB[i] > 4095) CHB[i] = 4095;
                                if (CHB[i] < 0) CHB[i] = 0;
                            }
                        }
                        break;
                    case 0x3: //BIN,CHA,CHB,T
                        // Two-channel masks interleave the channels. In 16-bit mode, sample i of
                        // the first channel sits at 4i and of the second at 4i+2. In 8-bit mode
                        // they sit at 2i and 2i+1. Byte 3 must exceed 2 for 16-bit mode.
                        if (InputBufferFT[3] > 2)
                        {
                            for (int i = 0; i < CHA.Length; i++)
                            {
                                // Example with offset 96 and i = 1: CHA comes from bytes 100 and
                                // 101, and CHB from bytes 102 and 103.
                                CHA[i] = InputBufferFT[4 * i + BufferOffset] + (InputBufferFT[4 * i + 1 + BufferOffset] << 8);
                                CHB[i] = InputBufferFT[4 * i + 2 + BufferOffset] + (InputBufferFT[4 * i + 3 + BufferOffset] << 8);
                                if (CHA[i] > 4095) CHA[i] = 4095;
                                if (CHB[i] > 4095) CHB[i] = 4095;
                                if (CHA[i] < 0) CHA[i] = 0;
                                if (CHB[i] < 0) CHB[i] = 0;
                            }
                        }
                        else
                        {
                            for (int i = 0; i < CHA.Length; i++)
                            {
                                // 8-bit interleave: with offset 96 and i = 3, CHA reads byte 102
                                // and CHB reads byte 103.
                                CHA[i] = 16 * (InputBufferFT[2 * i + BufferOffset] + 0.5d);
                                CHB[i] = 16 * (InputBufferFT[2 * i + 1 + BufferOffset] + 0.5d);
                                if (CHA[i] > 4095) CHA[i] = 4095;
                                if (CHB[i] > 4095) CHB[i] = 4095;
                                if (CHA[i] < 0) CHA[i] = 0;
                                if (CHB[i] < 0) CHB[i] = 0;
                            }
                        }
                        break;
                    // Single-channel C uses the same one-channel layout as A and B.
                    case 0x4: //BIN,CHC,CH,T
                        if (InputBufferFT[3] > 1)
                        {
                            for (int i = 0; i < CHC.Length; i++)
                            {
                                CHC[i] = InputBufferFT[2 * i + BufferOffset] + (InputBufferFT[2 * i + 1 + BufferOffset] << 8);
                                if (CHC[i] > 4095) CHC[i] = 4095;
                                if (CHC[i] < 0) CHC[i] = 0;
                            }
                        }
                        else
                        {
                            for (int i = 0; i < CHC.Length; i++)
                            {
                                CHC[i] = 16 * (InputBufferFT[i + BufferOffset] + 0.5d);
                                if (CHC[i] > 4095) CHC[i] = 4095;
                                if (CHC[i] < 0) CHC[i] = 0;
                            }
                        }
                        break;
                    // Two-channel A and C uses the same interleave as A and B, with the second
                    // value going to CHC.
                    case 0x5: //BIN,CHA,CHC,T
                        if (InputBufferFT[3] > 2)
                        {
                            for (int i = 0; i < CHA.Length; i++)
                            {
                                CHA[i] = InputBufferFT[4 * i + BufferOffset] + (InputBufferFT[4 * i + 1 + BufferOffset] << 8);
                                CHC[i] = InputBufferFT[4 * i + 2 + BufferOffset] + (InputBufferFT[4 * i + 3 + BufferOffset] << 8);
                                if (CHA[i] > 4095) CHA[i] = 4095;
                                if (CHC[i] > 4095) CHC[i] = 4095;
                                if (CHA[i] < 0) CHA[i] = 0;
                                if (CHC[i] < 0) CHC[i] = 0;
                            }
                        }
                        else
                        {
                            for (int i = 0; i < CHA.Length; i++)
                            {
                                CHA[i] = 16 * (InputBufferFT[2 * i + BufferOffset] + 0.5d);
                                CHC[i] = 16 * (InputBufferFT[2 * i + 1 + BufferOffset] + 0.5d);
                                if (CHA[i] > 4095) CHA[i] = 4095;
                                if (CHC[i] > 4095) CHC[i] = 4095;
                                if (CHA[i] < 0) CHA[i] = 0;
                                if (CHC[i] < 0) CHC[i] = 0;
                            }
                        }
                        break;
                    // Two-channel B and C uses the same interleave, filling CHB first and then
                    // CHC.
                    case 0x6: //BIN,CHB,CHC,T
                        if (InputBufferFT[3] > 2)
                        {
                            for (int i = 0; i < CHB.Length; i++)
                            {
                                CHB[i] = InputBufferFT[4 * i + BufferOffset] + (InputBufferFT[4 * i + 1 + BufferOffset] << 8);
                                CHC[i] = InputBufferFT[4 * i + 2 + BufferOffset] + (InputBufferFT[4 * i + 3 + BufferOffset] << 8);
                                if (CHB[i] > 4095) CHB[i] = 4095;
                                if (CHC[i] > 4095) CHC[i] = 4095;
                                if (CHB[i] < 0) CHB[i] = 0;
                                if (CHC[i] < 0) CHC[i] = 0;
                            }
                        }
                        else
                        {
                            for (int i = 0; i < CHB.Length; i++)
                            {
                                CHB[i] = 16 * (InputBufferFT[2 * i + BufferOffset] + 0.5d);
                                CHC[i] = 16 * (InputBufferFT[2 * i + 1 + BufferOffset] + 0.5d);
                                if (CHB[i] > 4095) CHB[i] = 4095;
                                if (CHC[i] > 4095) CHC[i] = 4095;
                                if (CHB[i] < 0) CHB[i] = 0;
                                if (CHC[i] < 0) CHC[i] = 0;
                            }
                        }
                        break;
                    case 0x7: //BIN,CHA,CHB,CHC
                        // This case reads the full four-channel layout, filling all four arrays.
                        // Byte 3 must exceed 3 for 16-bit mode.
                        if (InputBufferFT[3] > 3)
                        {
                            for (int i = 0; i < CHA.Length; i++)
                            {
                                // Each 16-bit sample set spans 8 bytes: A, B, C, D, two bytes
                                // each. With offset 96 and i = 2, CHA reads bytes 112 and 113, and
                                // CHD reads bytes 118 and 119.
                                CHA[i] = InputBufferFT[8 * i + BufferOffset] + (InputBufferFT[8 * i + BufferOffset + 1] << 8);
                                CHB[i] = InputBufferFT[8 * i + BufferOffset + 2] + (InputBufferFT[8 * i + BufferOffset + 3] << 8);
                                CHC[i] = InputBufferFT[8 * i + BufferOffset + 4] + (InputBufferFT[8 * i + BufferOffset + 5] << 8);
                                CHD[i] = InputBufferFT[8 * i + BufferOffset + 6] + (InputBufferFT[8 * i + BufferOffset + 7] << 8);
                                if (CHA[i] > 4095) CHA[i] = 4095;
                                if (CHB[i] > 4095) CHB[i] = 4095;
                                if (CHC[i] > 4095) CHC[i] = 4095;
                                if (CHD[i] > 4095) CHD[i] = 4095;
                                if (CHA[i] < 0) CHA[i] = 0;
                                if (CHB[i] < 0) CHB[i] = 0;
                                if (CHC[i] < 0) CHC[i] = 0;
                                if (CHD[i] < 0) CHD[i] = 0;
                            }
                        }
                        else
                        {
                            for (int i = 0; i < CHA.Length; i++)
                            {
                                // In 8-bit mode each sample set spans 4 bytes, one per channel,
                                // each scaled by 16 with the +0.5 centring.
                                CHA[i] = 16 * (InputBufferFT[4 * i + BufferOffset] + 0.5d);
                                CHB[i] = 16 * (InputBufferFT[4 * i + BufferOffset + 1] + 0.5d);
                                CHC[i] = 16 * (InputBufferFT[4 * i + BufferOffset + 2] + 0.5d);
                                CHD[i] = 16 * (InputBufferFT[4 * i + BufferOffset + 3] + 0.5d);
                                if (CHA[i] > 4095) CHA[i] = 4095;
                                if (CHB[i] > 4095) CHB[i] = 4095;
                                if (CHC[i] > 4095) CHC[i] = 4095;
                                if (CHD[i] > 4095) CHD[i] = 4095;
                                if (CHA[i] < 0) CHA[i] = 0;
                                if (CHB[i] < 0) CHB[i] = 0;
                                if (CHC[i] < 0) CHC[i] = 0;
                                if (CHD[i] < 0) CHD[i] = 0;
                            }
                        }
                        break;
                    // Single-channel D uses the same one-channel layout as the other
                    // single-channel masks.
                    case 0x8: //BIN,CHD,CH,T
                        if (InputBufferFT[3] > 1)
                        {
                            for (int i = 0; i < CHD.Length; i++)
                            {
                                CHD[i] = InputBufferFT[2 * i + BufferOffset] + (InputBufferFT[2 * i + 1 + BufferOffset] << 8);
                                if (CHD[i] > 4095) CHD[i] = 4095;
                                if (CHD[i] < 0) CHD[i] = 0;
                            }
                        }
                        else
                        {
                            for (int i = 0; i < CHD.Length; i++)
                            {
                                CHD[i] = 16 * (InputBufferFT[i + BufferOffset] + 0.5d);
                                if (CHD[i] > 4095) CHD[i] = 4095;
                                if (CHD[i] < 0) CHD[i] = 0;
                            }
                        }
                        break;
                    // Two-channel A and D: CHA takes the first value of each interleaved pair and
                    // CHD the second.
                    case 0x9: //BIN,CHA,CHD,T
                        if (InputBufferFT[3] > 2)
                        {
                            for (int i = 0; i < CHA.Length; i++)
                            {
                                CHA[i] = InputBufferFT[4 * i + BufferOffset] + (InputBufferFT[4 * i + 1 + BufferOffset] << 8);
                                CHD[i] = InputBufferFT[4 * i + 2 + BufferOffset] + (InputBufferFT[4 * i + 3 + BufferOffset] << 8);
                                if (CHA[i] > 4095) CHA[i] = 4095;
                                if (CHD[i] > 4095) CHD[i] = 4095;
                                if (CHA[i] < 0) CHA[i] = 0;
                                if (CHD[i] < 0) CHD[i] = 0;
                            }
                        }
                        else
                        {
                            for (int i = 0; i < CHA.Length; i++)
                            {
                                CHA[i] = 16 * (InputBufferFT[2 * i + BufferOffset] + 0.5d);
                                CHD[i] = 16 * (InputBufferFT[2 * i + 1 + BufferOffset] + 0.5d);
                                if (CHA[i] > 4095) CHA[i] = 4095;
                                if (CHD[i] > 4095) CHD[i] = 4095;
                                if (CHA[i] < 0) CHA[i] = 0;
                                if (CHD[i] < 0) CHD[i] = 0;
                            }
                        }
                        break;
                    // Two-channel B and D uses the same pairing, with CHB first.
                    case 0xA: //BIN,CHB,CHD,T
                        if (InputBufferFT[3] > 2)
                        {
                            for (int i = 0; i < CHB.Length; i++)
                            {
                                CHB[i] = InputBufferFT[4 * i + BufferOffset] + (InputBufferFT[4 * i + 1 + BufferOffset] << 8);
                                CHD[i] = InputBufferFT[4 * i + 2 + BufferOffset] + (InputBufferFT[4 * i + 3 + BufferOffset] << 8);
                                if (CHB[i] > 4095) CHB[i] = 4095;
                                if (CHD[i] > 4095) CHD[i] = 4095;
                                if (CHB[i] < 0) CHB[i] = 0;
                                if (CHD[i] < 0) CHD[i] = 0;
                            }
                        }
                        else
                        {
                            for (int i = 0; i < CHB.Length; i++)
                            {
                                CHB[i] = 16 * (InputBufferFT[2 * i + BufferOffset] + 0.5d);
                                CHD[i] = 16 * (InputBufferFT[2 * i + 1 + BufferOffset] + 0.5d);
                                if (CHB[i] > 4095) CHB[i] = 4095;
                                if (CHD[i] > 4095) CHD[i] = 4095;
                                if (CHB[i] < 0) CHB[i] = 0;
                                if (CHD[i] < 0) CHD[i] = 0;
                            }
                        }
                        break;
                    case 0xB: //BIN,CHA,CHB,CHD
                        // Like mask 0x7, this reads the four-channel layout with an 8-byte stride
                        // in 16-bit mode and a 4-byte stride in 8-bit mode, and writes all four
                        // arrays.
                        if (InputBufferFT[3] > 3)
                        {
                            for (int i = 0; i < CHA.Length; i++)
                            {
                                CHA[i] = InputBufferFT[8 * i + BufferOffset] + (InputBufferFT[8 * i + BufferOffset + 1] << 8);
                                CHB[i] = InputBufferFT[8 * i + BufferOffset + 2] + (InputBufferFT[8 * i + BufferOffset + 3] << 8);
                                CHC[i] = InputBufferFT[8 * i + BufferOffset + 4] + (InputBufferFT[8 * i + BufferOffset + 5] << 8);
                                CHD[i] = InputBufferFT[8 * i + BufferOffset + 6] + (InputBufferFT[8 * i + BufferOffset + 7] << 8);
                                if (CHA[i] > 4095) CHA[i] = 4095;
                                if (CHB[i] > 4095) CHB[i] = 4095;
                                if (CHC[i] > 4095) CHC[i] = 4095;
                                if (CHD[i] > 4095) CHD[i] = 4095;
                                if (CHA[i] < 0) CHA[i] = 0;
                                if (CHB[i] < 0) CHB[i] = 0;
                                if (CHC[i] < 0) CHC[i] = 0;
                                if (CHD[i] < 0) CHD[i] = 0;
                            }
                        }
                        else
                        {
                            for (int i = 0; i < CHA.Length; i++)
                            {
                                CHA[i] = 16 * (InputBufferFT[4 * i + BufferOffset] + 0.5d);
                                CHB[i] = 16 * (InputBufferFT[4 * i + BufferOffset + 1] + 0.5d);
                                CHC[i] = 16 * (InputBufferFT[4 * i + BufferOffset + 2] + 0.5d);
                                CHD[i] = 16 * (InputBufferFT[4 * i + BufferOffset + 3] + 0.5d);
                                if (CHA[i] > 4095) CHA[i] = 4095;
                                if (CHB[i] > 4095) CHB[i] = 4095;
                                if (CHC[i] > 4095) CHC[i] = 4095;
                                if (CHD[i] > 4095) CHD[i] = 4095;
                                if (CHA[i] < 0) CHA[i] = 0;
                                if (CHB[i] < 0) CHB[i] = 0;
                                if (CHC[i] < 0) CHC[i] = 0;
                                if (CHD[i] < 0) CHD[i] = 0;
                            }
                        }
                        break;
                    // Two-channel C and D uses the pairwise interleave, with CHC first.
                    case 0xC: //BIN,CHC,CHD,T
                        if (InputBufferFT[3] > 2)
                        {
                            for (int i = 0; i < CHC.Length; i++)
                            {
                                CHC[i] = InputBufferFT[4 * i + BufferOffset] + (InputBufferFT[4 * i + 1 + BufferOffset] << 8);
                                CHD[i] = InputBufferFT[4 * i + 2 + BufferOffset] + (InputBufferFT[4 * i + 3 + BufferOffset] << 8);
                                if (CHC[i] > 4095) CHC[i] = 4095;
                                if (CHD[i] > 4095) CHD[i] = 4095;
                                if (CHC[i] < 0) CHC[i] = 0;
                                if (CHD[i] < 0) CHD[i] = 0;
                            }
                        }
                        else
                        {
                            for (int i = 0; i < CHC.Length; i++)
                            {
                                CHC[i] = 16 * (InputBufferFT[2 * i + BufferOffset] + 0.5d);
                                CHD[i] = 16 * (InputBufferFT[2 * i + 1 + BufferOffset] + 0.5d);
                                if (CHC[i] > 4095) CHC[i] = 4095;
                                if (CHD[i] > 4095) CHD[i] = 4095;
                                if (CHC[i] < 0) CHC[i] = 0;
                                if (CHD[i] < 0) CHD[i] = 0;
                            }
                        }
                        break;
                    case 0xD: //BIN,CHA,CHC,CHD
                        // This case also decodes the full four-channel layout and fills CHA
                        // through CHD from consecutive positions.
                        if (InputBufferFT[3] > 3)
                        {
                            for (int i = 0; i < CHA.Length; i++)
                            {
                                CHA[i] = InputBufferFT[8 * i + BufferOffset] + (InputBufferFT[8 * i + BufferOffset + 1] << 8);
                                CHB[i] = InputBufferFT[8 * i + BufferOffset + 2] + (InputBufferFT[8 * i + BufferOffset + 3] << 8);
                                CHC[i] = InputBufferFT[8 * i + BufferOffset + 4] + (InputBufferFT[8 * i + BufferOffset + 5] << 8);
                                CHD[i] = InputBufferFT[8 * i + BufferOffset + 6] + (InputBufferFT[8 * i + BufferOffset + 7] << 8);
                                if (CHA[i] > 4095) CHA[i] = 4095;
                                if (CHB[i] > 4095) CHB[i] = 4095;
                                if (CHC[i] > 4095) CHC[i] = 4095;
                                if (CHD[i] > 4095) CHD[i] = 4095;
                                if (CHA[i] < 0) CHA[i] = 0;
                                if (CHB[i] < 0) CHB[i] = 0;
                                if (CHC[i] < 0) CHC[i] = 0;
                                if (CHD[i] < 0) CHD[i] = 0;
                            }
                        }
                        else
                        {
                            for (int i = 0; i < CHA.Length; i++)
                            {
                                CHA[i] = 16 * (InputBufferFT[4 * i + BufferOffset] + 0.5d);
                                CHB[i] = 16 * (InputBufferFT[4 * i + BufferOffset + 1] + 0.5d);
                                CHC[i] = 16 * (InputBufferFT[4 * i + BufferOffset + 2] + 0.5d);
                                CHD[i] = 16 * (InputBufferFT[4 * i + BufferOffset + 3] + 0.5d);
                                if (CHA[i] > 4095) CHA[i] = 4095;
                                if (CHB[i] > 4095) CHB[i] = 4095;
                                if (CHC[i] > 4095) CHC[i] = 4095;
                                if (CHD[i] > 4095) CHD[i] = 4095;
                                if (CHA[i] < 0) CHA[i] = 0;
                                if (CHB[i] < 0) CHB[i] = 0;
                                if (CHC[i] < 0) CHC[i] = 0;
                                if (CHD[i] < 0) CHD[i] = 0;
                            }
                        }
                        break;
                    case 0xE: //BIN,CHB,CHC,CHD
                        // The loop bound is CHB.Length, which equals every other array length. All
                        // four arrays are written from the four-channel layout.
                        if (InputBufferFT[3] > 3)
                        {
                            for (int i = 0; i < CHB.Length; i++)
                            {
                                CHA[i] = InputBufferFT[8 * i + BufferOffset] + (InputBufferFT[8 * i + BufferOffset + 1] << 8);
                                CHB[i] = InputBufferFT[8 * i + BufferOffset + 2] + (InputBufferFT[8 * i + BufferOffset + 3] << 8);
                                CHC[i] = InputBufferFT[8 * i + BufferOffset + 4] + (InputBufferFT[8 * i + BufferOffset + 5] << 8);
                                CHD[i] = InputBufferFT[8 * i + BufferOffset + 6] + (InputBufferFT[8 * i + BufferOffset + 7] << 8);
                                if (CHA[i] > 4095) CHA[i] = 4095;
                                if (CHB[i] > 4095) CHB[i] = 4095;
                                if (CHC[i] > 4095) CHC[i] = 4095;
                                if (CHD[i] > 4095) CHD[i] = 4095;
                                if (CHA[i] < 0) CHA[i] = 0;
                                if (CHB[i] < 0) CHB[i] = 0;
                                if (CHC[i] < 0) CHC[i] = 0;
                                if (CHD[i] < 0) CHD[i] = 0;
                            }
                        }
                        else
                        {
                            for (int i = 0; i < CHB.Length; i++)
                            {
                                CHA[i] = 16 * (InputBufferFT[4 * i + BufferOffset] + 0.5d);
                                CHB[i] = 16 * (InputBufferFT[4 * i + BufferOffset + 1] + 0.5d);
                                CHC[i] = 16 * (InputBufferFT[4 * i + BufferOffset + 2] + 0.5d);
                                CHD[i] = 16 * (InputBufferFT[4 * i + BufferOffset + 3] + 0.5d);
                                if (CHA[i] > 4095) CHA[i] = 4095;
                                if (CHB[i] > 4095) CHB[i] = 4095;
                                if (CHC[i] > 4095) CHC[i] = 4095;
                                if (CHD[i] > 4095) CHD[i] = 4095;
                                if (CHA[i] < 0) CHA[i] = 0;
                                if (CHB[i] < 0) CHB[i] = 0;
                                if (CHC[i] < 0) CHC[i] = 0;
                                if (CHD[i] < 0) CHD[i] = 0;
                            }
                        }
                        break;
                    case 0xF: //BIN,CHA,CHB,CHC,CHD
                        // The all-channel mask is the reference four-channel layout: 8 bytes per
                        // sample set in 16-bit mode, 4 in 8-bit mode.
                        if (InputBufferFT[3] > 3)
                        {
                            for (int i = 0; i < CHA.Length; i++)
                            {
                                CHA[i] = InputBufferFT[8 * i + BufferOffset] + (InputBufferFT[8 * i + BufferOffset + 1] << 8);
                                CHB[i] = InputBufferFT[8 * i + BufferOffset + 2] + (InputBufferFT[8 * i + BufferOffset + 3] << 8);
                                CHC[i] = InputBufferFT[8 * i + BufferOffset + 4] + (InputBufferFT[8 * i + BufferOffset + 5] << 8);
                                CHD[i] = InputBufferFT[8 * i + BufferOffset + 6] + (InputBufferFT[8 * i + BufferOffset + 7] << 8);
                                if (CHA[i] > 4095) CHA[i] = 4095;
                                if (CHB[i] > 4095) CHB[i] = 4095;
                                if (CHC[i] > 4095) CHC[i] = 4095;
                                if (CHD[i] > 4095) CHD[i] = 4095;
                                if (CHA[i] < 0) CHA[i] = 0;
                                if (CHB[i] < 0) CHB[i] = 0;
                                if (CHC[i] < 0) CHC[i] = 0;
                                if (CHD[i] < 0) CHD[i] = 0;
                            }
                        }
                        else
                        {
                            for (int i = 0; i < CHA.Length; i++)
                            {
                                CHA[i] = 16 * (InputBufferFT[4 * i + BufferOffset] + 0.5d);
                                CHB[i] = 16 * (InputBufferFT[4 * i + BufferOffset + 1] + 0.5d);
                                CHC[i] = 16 * (InputBufferFT[4 * i + BufferOffset + 2] + 0.5d);
                                CHD[i] = 16 * (InputBufferFT[4 * i + BufferOffset + 3] + 0.5d);
                                if (CHA[i] > 4095) CHA[i] = 4095;
                                if (CHB[i] > 4095) CHB[i] = 4095;
                                if (CHC[i] > 4095) CHC[i] = 4095;
                                if (CHD[i] > 4095) CHD[i] = 4095;
                                if (CHA[i] < 0) CHA[i] = 0;
                                if (CHB[i] < 0) CHB[i] = 0;
                                if (CHC[i] < 0) CHC[i] = 0;
                                if (CHD[i] < 0) CHD[i] = 0;
                            }
                        }
                        break;
                }
                // OffsetsY holds four entries per voltage range, one per channel, indexed as 4 ×
                // (range − 1) + channel. Ranges are 1-based. Example: VoltageRangeB = 3 gives
                // index 4 × 2 + 1 = 9. A range of 0 produces a negative index and ends in the
                // catch below.
                double OffY1 = OffsetsY[4 * (VoltageRangeA - 1) + 0];
                double OffY2 = OffsetsY[4 * (VoltageRangeB - 1) + 1];
                double OffY3 = OffsetsY[4 * (VoltageRangeC - 1) + 2];
                double OffY4 = OffsetsY[4 * (VoltageRangeD - 1) + 3];

                // Offsets are applied only to hardware data. Demo samples pass through
                // uncorrected.
                if (!IsDemoMode)
                    for (int i = 0; i < CHA.Length; i++) {
                        CHA[i] += OffY1;
                        CHB[i] += OffY2;
                        CHC[i] += OffY3;
                        CHD[i] += OffY4;
                    }
                // A second clamp is needed because adding an offset can push a value that was
                // already in range past 0 or 4095.
                for (int i = 0; i < CHA.Length; i++)
                {
                    if (CHA[i] > 4095) CHA[i] = 4095;
                    if (CHB[i] > 4095) CHB[i] = 4095;
                    if (CHC[i] > 4095) CHC[i] = 4095;
                    if (CHD[i] > 4095) CHD[i] = 4095;
                    if (CHA[i] < 0) CHA[i] = 0;
                    if (CHB[i] < 0) CHB[i] = 0;
                    if (CHC[i] < 0) CHC[i] = 0;
                    if (CHD[i] < 0) CHD[i] = 0;
                }

                // Reply bytes 0 and 1 are passed through as read. The four trailing arguments are
                // always zero in this path.
                return new DataPacket(InputBufferFT[0], InputBufferFT[1],
                    CHA, CHB, CHC, CHD, 0d, 0d, 0d, 0d);
            }
            catch (IndexOutOfRangeException)
            {
                // Here a malformed header, such as an offset that falls outside the 4096-byte
                // buffer, returns null without IoRecover or a stream restart, unlike the
                // failed-transfer path above.
                return null;
            }
        }

        /// <summary>
        /// Sends the stream cancel command and reads a reply whose contents are not examined.
        /// Unlike the stream read, a failed transfer is raised to the caller rather than recovered
        /// here.
        /// </summary>
        private void DataTransferStreamCancel()
        {
            try
            {
                FT_STATUS ftStatus = FT_STATUS.FT_OK;
                // Uses the same fixed 64-byte request and 4096-byte reply sizes as the stream
                // read, and the same exact-count check applies.
                uint BytesToWrite = 64;
                uint BytesToRead = 4096;
                uint BytesReturned = 0;
                uint BytesRead = 0;
                byte[] OutputBufferFT = new byte[BytesToWrite];
                byte[] InputBufferFT = new byte[BytesToRead];
                lock (new object())
                {
                    OutputBufferFT = IoCtrlPackage.ToRequestArray();
                    // The command byte replaces byte 0 of the current request array. The rest of
                    // the frame is left as ToRequestArray() built it.
                    OutputBufferFT[0] = IoControlPackage.STREAM_CANCEL_REQUEST; // stream cancel command
                    if (IsDemoMode)
                    {
                        BytesReturned = BytesToWrite;
                        ftStatus = VS.Write(OutputBufferFT);
                    }
                    else
                    {
                        ftStatus = FTDI.FT_Write(HandleFT, OutputBufferFT, BytesToWrite, ref BytesReturned);
                    }
                }
                // The reply must still be read even though it is discarded, and the read's status
                // and count feed the failure check.
                if (IsDemoMode)
                {
                    BytesRead = BytesToRead;
                    ftStatus = VS.Read(InputBufferFT);
                }
                else
                {
                    ftStatus = FTDI.FT_Read(HandleFT, InputBufferFT, BytesToRead, ref BytesRead);
                }

                // Any non-OK status or byte-count mismatch on either direction throws an Exception
                // with AppStrings.IoManagerUsbErrorText. The catch clause rethrows it unchanged.
                if ((ftStatus != FT_STATUS.FT_OK) || (BytesToWrite != BytesReturned)
                    || (BytesToRead != BytesRead)) throw new Exception(AppStrings.IoManagerUsbErrorText);
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// Sends command 0x03 with the current control settings and reads one 4096-byte reply.
        /// ftStatus, the byte counts and the reply contents are not inspected, so the method
        /// returns normally whatever the transfer outcome.
        /// </summary>
        private void DataTransferMultimeterStart()
        {
            try
            {
                FT_STATUS ftStatus = FT_STATUS.FT_OK;
                uint BytesToWrite = 64;
                uint BytesToRead = 4096;
                uint BytesReturned = 0;
                uint BytesRead = 0;
                byte[] OutputBufferFT = new byte[BytesToWrite];
                byte[] InputBufferFT = new byte[BytesToRead];
                lock (new object())
                {
                    OutputBufferFT = IoCtrlPackage.ToRequestArray();
                    // Unlike the stream commands, this command code is written as a literal rather
                    // than an IoControlPackage constant.
                    OutputBufferFT[0] = 0x03; // multimeter start command
                    if (IsDemoMode)
                    {
                        BytesReturned = BytesToWrite;
                        ftStatus = VS.Write(OutputBufferFT);
                    }
                    else
                    {
                        ftStatus = FTDI.FT_Write(HandleFT, OutputBufferFT, BytesToWrite, ref BytesReturned);
                    }
                }
                // As in the other exchanges, demo mode reads from VS and assumes a full-length
                // read. The reply buffer is dropped when the method returns.
                if (IsDemoMode)
                {
                    BytesRead = BytesToRead;
                    ftStatus = VS.Read(InputBufferFT);
                }
                else
                {
                    ftStatus = FTDI.FT_Read(HandleFT, InputBufferFT, BytesToRead, ref BytesRead);
                }
            }
            catch (Exception) { throw; }
        }
    }
}
