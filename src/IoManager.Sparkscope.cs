/*
 * Runs the normal Sparkscope exchange with the device and turns its 4096-byte reply into four
 * sample channels plus four float values. DataTransferNormalSparkscope sends a request built from
 * IoCtrlPackage with its first byte overwritten, then reads the reply through the FTDI driver, or
 * through VS in demo mode. On a bad status or a short transfer it calls IoRecover and returns
 * null; a complete reply goes to DecodeSparkscope along with the pretrigger coefficient taken from
 * the request. DecodeSparkscope picks the channels to read from the low four bits of reply byte 1
 * and clamps them to 0 to 4095. It then may drop edge samples, adds per-range offsets from
 * OffsetsY outside demo mode, and clamps again. The single-mode variant forwards its own request
 * code to DataTransferSingle.
 */
using System;
using System.Windows.Forms;

namespace IXVOTIX
{
    public partial class IoManager
    {
        /// <summary>
        /// Returns null after IoRecover has run when the exchange fails, and a decoded DataPacket
        /// otherwise, so callers must test for null before using the result.
        /// </summary>
        private DataPacket DataTransferNormalSparkscope()
        {
            try
            {
                FT_STATUS FT_Status = FT_STATUS.FT_OK;
                UInt32 nBytesWritten = 0;
                UInt32 nBytesRead = 0;
                // 64 is the byte count handed to FT_Write and the count nBytesWritten must equal
                // afterwards; the array allocated from it is replaced by the ToRequestArray result
                // below.
                UInt32 TX_Size = 64;
                // The reply is fixed at 4096 bytes, and DecodeSparkscope derives its sample cap
                // from the buffer length, so changing this size changes how many records can be
                // decoded.
                UInt32 RX_Size = 4096;
                byte[] TX_Buf = new byte[TX_Size];
                byte[] RX_Buf = new byte[RX_Size];
                UInt16 pretrigCoefficient = 0;
                object ComLock = new object();
                lock (ComLock)
                {
                    //Send Request Buffer.
                    TX_Buf = IoCtrlPackage.ToRequestArray();
                    // Overwriting byte 0 marks the request as a normal Sparkscope request. Every
                    // other byte, including the pretrigger coefficient read next, comes from the
                    // current IoCtrlPackage state, so that state must be set before this call.
                    TX_Buf[0] = IoControlPackage.SPARKSCOPE_NORMAL_REQUEST;
                    // The pretrigger coefficient is a little-endian 16-bit value in request bytes
                    // 8 and 9. Zero means no trimming of the edge samples below.
                    pretrigCoefficient = (UInt16)(TX_Buf[8] + (TX_Buf[9] << 8));
                    
                    // In demo mode nBytesWritten is filled in by hand, because VS.Write is given
                    // no count to report back; the size check below then rests only on the status
                    // VS returns.
                    if (IsDemoMode == true){
                        nBytesWritten = TX_Size;
                        FT_Status = VS.Write(TX_Buf);
                    }else {
                        FT_Status = FTDI.FT_Write(HandleFT, TX_Buf, TX_Size, ref nBytesWritten);
                    }
                }
                //Receive Data.
                if (IsDemoMode == true){
                    // As with the write, the byte count is set to the full 4096 by hand, because
                    // VS.Read is given no count to fill in.
                    nBytesRead = RX_Size;
                    FT_Status = VS.Read(RX_Buf);
                }else {
                    // A read that returns fewer than 4096 bytes is not decoded; it counts as a
                    // failed exchange in the check below.
                    FT_Status = FTDI.FT_Read(HandleFT, RX_Buf, RX_Size, ref nBytesRead);
                }
    
                // At this point FT_Status holds the read's result, because the write's status was
                // overwritten, so the write is judged only through nBytesWritten. Any mismatch
                // leads to IoRecover and a null result, so a partial reply never reaches the
                // decoder.
                if ((FT_Status != FT_STATUS.FT_OK) || (nBytesWritten != TX_Size) || (nBytesRead != RX_Size))
                {
                    IoRecover();
                    return null;
                }else 
                {
                    // The coefficient passed here comes from the request, not the reply, so
                    // whether samples are trimmed follows what was asked for.
                    return DecodeSparkscope(RX_Buf, pretrigCoefficient);
                }
            }
            catch (Exception)
            {
                // Rethrows the exception unchanged with its original stack trace. Exceptions
                // thrown by the driver calls or VS reach the caller without IoRecover being
                // called, unlike a bad status.
                throw;

            }
        }

        /// <summary>
        /// Single mode of the Sparkscope: the Single handshake with its own request code, then the
        /// same decoding as the normal Sparkscope exchange.
        /// </summary>
        private DataPacket DataTransferSingleSparkscope()
        {
            // Hands the single-mode request code to the shared DataTransferSingle routine and
            // returns whatever it returns, including a null result.
            return DataTransferSingle(IoControlPackage.SPARKSCOPE_SINGLE_REQUEST);
        }

        /// <summary>
        /// Decodes a Sparkscope answer. pretrigCoefficient is the one of the request; when it is
        /// not zero the edge samples are trimmed.
        /// </summary>
        private DataPacket DecodeSparkscope(byte[] RX_Buf, UInt16 pretrigCoefficient)
        {
                    // The sample count is a little-endian 16-bit value in reply bytes 4 and 5; for
                    // example, bytes 0xF4 and 0x01 give 244 + 256 = 500. The two checks below
                    // force it into the range 2 to 500.
                    int dataSize = (RX_Buf[4]) + (RX_Buf[5] << 8);
                    // A count of 0 or 1 is raised to 2, so each channel array has at least two
                    // entries before any trimming.
                    if (dataSize < 2)
                        dataSize = 2;
                    // The upper bound comes from the buffer itself: 96 header bytes, then 8 bytes
                    // per record. With 4096 bytes that is (4096 - 96) / 8 = 500, so a claimed
                    // count of 1000 is cut to 500 and record indexing stays inside RX_Buf.
                    if (dataSize > (RX_Buf.Length - 96) / 8)
                        dataSize = (RX_Buf.Length - 96) / 8;
                    // All four arrays share this one length, so each decoding loop below can bound
                    // its index by whichever array it names.
                    double[] SampleA = new double[dataSize];
                    double[] SampleB = new double[dataSize];
                    double[] SampleC = new double[dataSize];
                    double[] SampleD = new double[dataSize];
                    // Every sample starts at 2047.5, the middle of the 0 to 4095 range. A channel
                    // that the selected case does not read keeps this flat value in the returned
                    // packet.
                    for (int i = 0; i < SampleA.Length; i++)
                    {
                        SampleA[i] = 2048 - 0.5;
                        SampleB[i] = 2048 - 0.5;
                        SampleC[i] = 2048 - 0.5;
                        SampleD[i] = 2048 - 0.5;
                    }
                    // Only the low four bits of byte 1 choose the layout, giving values 0 to 15,
                    // each of which has its own case. The full byte, high bits included, is still
                    // passed to DataPacket at the end.
                    switch (RX_Buf[1] & 15)
                    {
                        case 1: //Send A Normal 1x12bit
                            // Each sample index occupies an 8-byte record starting at byte 96.
                            // Channels A, B, C and D are little-endian 16-bit words at record
                            // offsets 0, 2, 4 and 6. For example, i = 2 reads A from bytes 112 and
                            // 113. Indexing reaches 8*i+103, so the 4096-byte buffer holds at most
                            // 500 records (i up to 499), which is where dataSize is capped.
                            for (int i = 0; i < SampleA.Length; i++)
                            {
                                // Two bytes combine to a value from 0 to 65535, so a word such as
                                // 0x1000 (4096) is pinned to 4095 and every stored sample fits in
                                // 12 bits.
                                SampleA[i] = RX_Buf[(8 * i) + 96] + (RX_Buf[(8 * i) + 97] << 8);
                                SampleB[i] = RX_Buf[(8 * i) + 98] + (RX_Buf[(8 * i) + 99] << 8);                     
                                if (SampleA[i] > 4095)
                                    SampleA[i] = 4095;
                                if (SampleB[i] > 4095)
                                    SampleB[i] = 4095;
                                if (SampleA[i] < 0)
                                    SampleA[i] = 0;
                                if (SampleB[i] < 0)
                                    SampleB[i] = 0;
                            }
                            break;
                        // This case reads the same A and B words as case 1, and C and D stay at
                        // 2047.5.
                        case 2: //Send B Normal 1x12bit                        
                            for (int i = 0; i < SampleA.Length; i++)
                            {
                                SampleA[i] = RX_Buf[(8 * i) + 96] + (RX_Buf[(8 * i) + 97] << 8);
                                SampleB[i] = RX_Buf[(8 * i) + 98] + (RX_Buf[(8 * i) + 99] << 8);                        
                                if (SampleA[i] > 4095)
                                    SampleA[i] = 4095;
                                if (SampleB[i] > 4095)
                                    SampleB[i] = 4095;
                                if (SampleA[i] < 0)
                                    SampleA[i] = 0;
                                if (SampleB[i] < 0)
                                    SampleB[i] = 0;
                            }
                            break;
                        // Decoding here is identical to cases 1 and 2: only A and B are filled.
                        case 3: //Send A+B Normal 1x12bit
                            for (int i = 0; i < SampleA.Length; i++)
                            {
                                SampleA[i] = RX_Buf[(8 * i) + 96] + (RX_Buf[(8 * i) + 97] << 8);
                                SampleB[i] = RX_Buf[(8 * i) + 98] + (RX_Buf[(8 * i) + 99] << 8);                        
                                if (SampleA[i] > 4095)
                                    SampleA[i] = 4095;
                                if (SampleB[i] > 4095)
                                    SampleB[i] = 4095;
                                if (SampleA[i] < 0)
                                    SampleA[i] = 0;
                                if (SampleB[i] < 0)
                                    SampleB[i] = 0;
                            }
                            break;
                        // Only C and D are read, from record offsets 4 and 6, and A and B keep
                        // 2047.5. Cases 8 and 12 decode the same way.
                        case 4: //Send C Normal 1x12bit
                            for (int i = 0; i < SampleC.Length; i++)
                            {
                                SampleC[i] = RX_Buf[(8 * i) + 100] + (RX_Buf[(8 * i) + 101] << 8);
                                SampleD[i] = RX_Buf[(8 * i) + 102] + (RX_Buf[(8 * i) + 103] << 8);                       
                                if (SampleC[i] > 4095)
                                    SampleC[i] = 4095;
                                if (SampleD[i] > 4095)
                                    SampleD[i] = 4095;
                                if (SampleC[i] < 0)
                                    SampleC[i] = 0;
                                if (SampleD[i] < 0)
                                    SampleD[i] = 0;
                            }
                            break;
                        // All four words of each record are read here. For example, i = 0 takes A,
                        // B, C and D from bytes 96-97, 98-99, 100-101 and 102-103. Cases 7, 10,
                        // 11, 13, 14 and 15 decode the same way.
                        case 5: //Send A+C Normal 1x12bit
                            for (int i = 0; i < SampleA.Length; i++)
                            {
                                SampleA[i] = RX_Buf[(8 * i) + 96] + (RX_Buf[(8 * i) + 97] << 8);
                                SampleB[i] = RX_Buf[(8 * i) + 98] + (RX_Buf[(8 * i) + 99] << 8);
                                SampleC[i] = RX_Buf[(8 * i) + 100] + (RX_Buf[(8 * i) + 101] << 8);
                                SampleD[i] = RX_Buf[(8 * i) + 102] + (RX_Buf[(8 * i) + 103] << 8);
                                if (SampleA[i] > 4095)
                                    SampleA[i] = 4095;
                                if (SampleB[i] > 4095)
                                    SampleB[i] = 4095;
                                if (SampleC[i] > 4095)
                                    SampleC[i] = 4095;
                                if (SampleD[i] > 4095)
                                    SampleD[i] = 4095;
                                if (SampleA[i] < 0)
                                    SampleA[i] = 0;
                                if (SampleB[i] < 0)
                                    SampleB[i] = 0;
                                if (SampleC[i] < 0)
                                    SampleC[i] = 0;
                                if (SampleD[i] < 0)
                                    SampleD[i] = 0;
                            }
                            break;
                        // Only B and C are read, from record offsets 2 and 4, and A and D keep
                        // 2047.5. The loop bound uses SampleB, whose length is the same as the
                        // other arrays.
                        case 6: //Send B+C Normal 1x12bit
                            for (int i = 0; i < SampleB.Length; i++)
                            {
                                SampleB[i] = RX_Buf[(8 * i) + 98] + (RX_Buf[(8 * i) + 99] << 8);
                                SampleC[i] = RX_Buf[(8 * i) + 100] + (RX_Buf[(8 * i) + 101] << 8);
                                if (SampleB[i] > 4095)
                                    SampleB[i] = 4095;
                                if (SampleC[i] > 4095)
                                    SampleC[i] = 4095;
                                if (SampleB[i] < 0)
                                    SampleB[i] = 0;
                                if (SampleC[i] < 0)
                                    SampleC[i] = 0;
                            }
                            break;
                        // Same four-channel decoding as case 5.
                        case 7: //Send A+B+C+D Normal 1x12bit
                            for (int i = 0; i < SampleA.Length; i++)
                            {
                                SampleA[i] = RX_Buf[(8 * i) + 96] + (RX_Buf[(8 * i) + 97] << 8);
                                SampleB[i] = RX_Buf[(8 * i) + 98] + (RX_Buf[(8 * i) + 99] << 8);
                                SampleC[i] = RX_Buf[(8 * i) + 100] + (RX_Buf[(8 * i) + 101] << 8);
                                SampleD[i] = RX_Buf[(8 * i) + 102] + (RX_Buf[(8 * i) + 103] << 8);
                                if (SampleA[i] > 4095)
                                    SampleA[i] = 4095;
                                if (SampleB[i] > 4095)
                                    SampleB[i] = 4095;
                                if (SampleC[i] > 4095)
                                    SampleC[i] = 4095;
                                if (SampleD[i] > 4095)
                                    SampleD[i] = 4095;
                                if (SampleA[i] < 0)
                                    SampleA[i] = 0;
                                if (SampleB[i] < 0)
                                    SampleB[i] = 0;
                                if (SampleC[i] < 0)
                                    SampleC[i] = 0;
                                if (SampleD[i] < 0)
                                    SampleD[i] = 0;
                            }
                            break;
                        // Identical to cases 4 and 12: only C and D are filled from each record.
                        case 8: //Send C+D Normal 1x12bit
                            for (int i = 0; i < SampleC.Length; i++)
                            {
                                SampleC[i] = RX_Buf[(8 * i) + 100] + (RX_Buf[(8 * i) + 101] << 8);
                                SampleD[i] = RX_Buf[(8 * i) + 102] + (RX_Buf[(8 * i) + 103] << 8);
                                if (SampleC[i] > 4095)
                                    SampleC[i] = 4095;
                                if (SampleD[i] > 4095)
                                    SampleD[i] = 4095;
                                if (SampleC[i] < 0)
                                    SampleC[i] = 0;
                                if (SampleD[i] < 0)
                                    SampleD[i] = 0;
                            }
                            break;
                        // A and D are read from record offsets 0 and 6, and the two middle words
                        // are skipped, so B and C stay at 2047.5.
                        case 9: //Send A+D Normal 1x12bit
                            for (int i = 0; i < SampleA.Length; i++)
                            {
                                SampleA[i] = RX_Buf[(8 * i) + 96] + (RX_Buf[(8 * i) + 97] << 8);
                                SampleD[i] = RX_Buf[(8 * i) + 102] + (RX_Buf[(8 * i) + 103] << 8);
                                if (SampleA[i] > 4095)
                                    SampleA[i] = 4095;
                                if (SampleD[i] > 4095)
                                    SampleD[i] = 4095;
                                if (SampleA[i] < 0)
                                    SampleA[i] = 0;
                                if (SampleD[i] < 0)
                                    SampleD[i] = 0;
                            }
                            break;
                        // All four channels are read, as in case 5.
                        case 10: //Send A+B+C+DNormal 1x12bit
                            for (int i = 0; i < SampleA.Length; i++)
                            {
                                SampleA[i] = RX_Buf[(8 * i) + 96] + (RX_Buf[(8 * i) + 97] << 8);
                                SampleB[i] = RX_Buf[(8 * i) + 98] + (RX_Buf[(8 * i) + 99] << 8);
                                SampleC[i] = RX_Buf[(8 * i) + 100] + (RX_Buf[(8 * i) + 101] << 8);
                                SampleD[i] = RX_Buf[(8 * i) + 102] + (RX_Buf[(8 * i) + 103] << 8);
                                if (SampleA[i] > 4095)
                                    SampleA[i] = 4095;
                                if (SampleB[i] > 4095)
                                    SampleB[i] = 4095;
                                if (SampleC[i] > 4095)
                                    SampleC[i] = 4095;
                                if (SampleD[i] > 4095)
                                    SampleD[i] = 4095;
                                if (SampleA[i] < 0)
                                    SampleA[i] = 0;
                                if (SampleB[i] < 0)
                                    SampleB[i] = 0;
                                if (SampleC[i] < 0)
                                    SampleC[i] = 0;
                                if (SampleD[i] < 0)
                                    SampleD[i] = 0;
                            }
                            break;
                        // Four-channel decoding again. B, C and D are filled along with A.
                        case 11: //Send B+D Normal 1x12bit
                            for (int i = 0; i < SampleA.Length; i++)
                            {
                                SampleA[i] = RX_Buf[(8 * i) + 96] + (RX_Buf[(8 * i) + 97] << 8);
                                SampleB[i] = RX_Buf[(8 * i) + 98] + (RX_Buf[(8 * i) + 99] << 8);
                                SampleC[i] = RX_Buf[(8 * i) + 100] + (RX_Buf[(8 * i) + 101] << 8);
                                SampleD[i] = RX_Buf[(8 * i) + 102] + (RX_Buf[(8 * i) + 103] << 8);
                                if (SampleA[i] > 4095)
                                    SampleA[i] = 4095;
                                if (SampleB[i] > 4095)
                                    SampleB[i] = 4095;
                                if (SampleC[i] > 4095)
                                    SampleC[i] = 4095;
                                if (SampleD[i] > 4095)
                                    SampleD[i] = 4095;
                                if (SampleA[i] < 0)
                                    SampleA[i] = 0;
                                if (SampleB[i] < 0)
                                    SampleB[i] = 0;
                                if (SampleC[i] < 0)
                                    SampleC[i] = 0;
                                if (SampleD[i] < 0)
                                    SampleD[i] = 0;
                            }
                            break;
                        // Same C and D decoding as case 4.
                        case 12: //Send C+D Normal 1x12bit
                            for (int i = 0; i < SampleC.Length; i++)
                            {
                                SampleC[i] = RX_Buf[(8 * i) + 100] + (RX_Buf[(8 * i) + 101] << 8);
                                SampleD[i] = RX_Buf[(8 * i) + 102] + (RX_Buf[(8 * i) + 103] << 8);
                                if (SampleC[i] > 4095)
                                    SampleC[i] = 4095;
                                if (SampleD[i] > 4095)
                                    SampleD[i] = 4095;
                                if (SampleC[i] < 0)
                                    SampleC[i] = 0;
                                if (SampleD[i] < 0)
                                    SampleD[i] = 0;
                            }
                            break;
                        // All four channels are read, as in case 5.
                        case 13: //Send A+B+C+D Normal 1x12bit
                            for (int i = 0; i < SampleA.Length; i++)
                            {
                                SampleA[i] = RX_Buf[(8 * i) + 96] + (RX_Buf[(8 * i) + 97] << 8);
                                SampleB[i] = RX_Buf[(8 * i) + 98] + (RX_Buf[(8 * i) + 99] << 8);
                                SampleC[i] = RX_Buf[(8 * i) + 100] + (RX_Buf[(8 * i) + 101] << 8);
                                SampleD[i] = RX_Buf[(8 * i) + 102] + (RX_Buf[(8 * i) + 103] << 8);
                                if (SampleA[i] > 4095)
                                    SampleA[i] = 4095;
                                if (SampleB[i] > 4095)
                                    SampleB[i] = 4095;
                                if (SampleC[i] > 4095)
                                    SampleC[i] = 4095;
                                if (SampleD[i] > 4095)
                                    SampleD[i] = 4095;
                                if (SampleA[i] < 0)
                                    SampleA[i] = 0;
                                if (SampleB[i] < 0)
                                    SampleB[i] = 0;
                                if (SampleC[i] < 0)
                                    SampleC[i] = 0;
                                if (SampleD[i] < 0)
                                    SampleD[i] = 0;
                            }
                            break;
                        // Four-channel decoding, identical to case 5.
                        case 14: //Send A+B+C+D Normal 1x12bit
                            for (int i = 0; i < SampleA.Length; i++)
                            {
                                SampleA[i] = RX_Buf[(8 * i) + 96] + (RX_Buf[(8 * i) + 97] << 8);
                                SampleB[i] = RX_Buf[(8 * i) + 98] + (RX_Buf[(8 * i) + 99] << 8);
                                SampleC[i] = RX_Buf[(8 * i) + 100] + (RX_Buf[(8 * i) + 101] << 8);
                                SampleD[i] = RX_Buf[(8 * i) + 102] + (RX_Buf[(8 * i) + 103] << 8);
                                if (SampleA[i] > 4095)
                                    SampleA[i] = 4095;
                                if (SampleB[i] > 4095)
                                    SampleB[i] = 4095;
                                if (SampleC[i] > 4095)
                                    SampleC[i] = 4095;
                                if (SampleD[i] > 4095)
                                    SampleD[i] = 4095;
                                if (SampleA[i] < 0)
                                    SampleA[i] = 0;
                                if (SampleB[i] < 0)
                                    SampleB[i] = 0;
                                if (SampleC[i] < 0)
                                    SampleC[i] = 0;
                                if (SampleD[i] < 0)
                                    SampleD[i] = 0;
                            }
                            break;
                        // The last layout code also reads all four channels.
                        case 15: //Send A+B+C+D Normal 1x12bit
                            for (int i = 0; i < SampleA.Length; i++)
                            {
                                SampleA[i] = RX_Buf[(8 * i) + 96] + (RX_Buf[(8 * i) + 97] << 8);
                                SampleB[i] = RX_Buf[(8 * i) + 98] + (RX_Buf[(8 * i) + 99] << 8);
                                SampleC[i] = RX_Buf[(8 * i) + 100] + (RX_Buf[(8 * i) + 101] << 8);
                                SampleD[i] = RX_Buf[(8 * i) + 102] + (RX_Buf[(8 * i) + 103] << 8);
                                if (SampleA[i] > 4095)
                                    SampleA[i] = 4095;
                                if (SampleB[i] > 4095)
                                    SampleB[i] = 4095;
                                if (SampleC[i] > 4095)
                                    SampleC[i] = 4095;
                                if (SampleD[i] > 4095)
                                    SampleD[i] = 4095;
                                if (SampleA[i] < 0)
                                    SampleA[i] = 0;
                                if (SampleB[i] < 0)
                                    SampleB[i] = 0;
                                if (SampleC[i] < 0)
                                    SampleC[i] = 0;
                                if (SampleD[i] < 0)
                                    SampleD[i] = 0;
                            }
                            break;
                        // Code 0 reads no samples, so every channel is returned flat at 2047.5,
                        // shifted by its offset outside demo mode. Trimming and the float fields
                        // still apply.
                        case 0: //Error
                            break;
                        default:
                            for (int i = 0; i < SampleA.Length; i++)
                            {
                                SampleA[i] = RX_Buf[(8 * i) + 96] + (RX_Buf[(8 * i) + 97] << 8);
                                SampleB[i] = RX_Buf[(8 * i) + 98] + (RX_Buf[(8 * i) + 99] << 8);     
                                if (SampleA[i] > 4095)
                                    SampleA[i] = 4095;
                                if (SampleB[i] > 4095)
                                    SampleB[i] = 4095;
                                if (SampleA[i] < 0)
                                    SampleA[i] = 0;
                                if (SampleB[i] < 0)
                                    SampleB[i] = 0;
                            }
                            break;

                    }
                    // When the request carried a pretrigger coefficient, the first two and last two
                    // samples are dropped. For example, dataSize 10 becomes 6, and the new arrays
                    // hold source indices 2 to 7. This needs dataSize of at least 4, or the array
                    // length goes negative.
                    if (pretrigCoefficient != 0)
                    {
                        dataSize -= 4;
                        double[] SampleAr = new double[dataSize];
                        double[] SampleBr = new double[dataSize];
                        double[] SampleCr = new double[dataSize];
                        double[] SampleDr = new double[dataSize];
                        // Copying starts at index 2. With an original length n, the last index
                        // copied is n - 3, so the two final samples are also left out.
                        for (int i = 0; i < SampleAr.Length; i++)
                        {
                            SampleAr[i] = SampleA[i + 2];
                            SampleBr[i] = SampleB[i + 2];
                            SampleCr[i] = SampleC[i + 2];
                            SampleDr[i] = SampleD[i + 2];
                        }
                        // The shortened arrays replace the originals, so the offset step, the
                        // second clamp and the DataPacket all see only the trimmed samples.
                        SampleA = SampleAr;
                        SampleB = SampleBr;
                        SampleC = SampleCr;
                        SampleD = SampleDr;
                    }

                    // Four 32-bit floats sit at header bytes 8, 12, 16 and 20. BitConverter reads
                    // them in the host's byte order and widens each one to double.
                    double TempA = BitConverter.ToSingle(RX_Buf, 8);
                    double TempB = BitConverter.ToSingle(RX_Buf, 12);
                    double TempC = BitConverter.ToSingle(RX_Buf, 16);
                    double TempD = BitConverter.ToSingle(RX_Buf, 20);

                    // NaN and infinity become 0 before the range test. NaN fails both comparisons
                    // below, so without this step it would pass through unchanged.
                    if (Double.IsInfinity(TempA) || Double.IsNaN(TempA))
                        TempA = 0;
                    if (Double.IsInfinity(TempB) || Double.IsNaN(TempB))
                        TempB = 0;
                    if (Double.IsInfinity(TempC) || Double.IsNaN(TempC))
                        TempC = 0;
                    if (Double.IsInfinity(TempD) || Double.IsNaN(TempD))
                        TempD = 0;

                    // Values outside -18 to 18, widened by a margin of 0.000001, are set to 0. For
                    // example, 17.9 is kept, while 18.5 or -20 becomes 0, so the packet only ever
                    // holds values within about ±18.
                    if ((TempA < (-18 - 0.000001)) || (TempA > (18 + 0.000001)))
                        TempA = 0;
                    if ((TempB < (-18 - 0.000001)) || (TempB > (18 + 0.000001)))
                        TempB = 0;
                    if ((TempC < (-18 - 0.000001)) || (TempC > (18 + 0.000001)))
                        TempC = 0;
                    if ((TempD < (-18 - 0.000001)) || (TempD > (18 + 0.000001)))
                        TempD = 0;
                    // Declared together because each is taken from the same OffsetsY table using
                    // the matching channel's voltage range.
                    double OffsetA, OffsetB, OffsetC, OffsetD;
                    // OffsetsY holds four entries per voltage range, one per channel in the order
                    // A, B, C, D, at index (range - 1) * 4 + channel. For example, VoltageRangeC =
                    // 3 picks index 10. Ranges are 1-based here, and a range of 0 would give a
                    // negative index and throw.
                    OffsetA = OffsetsY[(VoltageRangeA-1) * 4];
                    OffsetB = OffsetsY[((VoltageRangeB-1) * 4)+1];
                    OffsetC = OffsetsY[((VoltageRangeC-1) * 4)+2];
                    OffsetD = OffsetsY[((VoltageRangeD-1) * 4)+3];
                    // Offsets are added only outside demo mode, so demo samples reach the clamp
                    // below unshifted. In device mode the flat 2047.5 filler is shifted as well.
                    if (IsDemoMode == false)
                    {
                        for (int i = 0; i < SampleA.Length; i++)
                        {
                            SampleA[i] += OffsetA;
                            SampleB[i] += OffsetB;
                            SampleC[i] += OffsetC;
                            SampleD[i] += OffsetD;
                        }
                    }
                    // A second clamp is needed because an offset can push a sample out of range.
                    // For example, a raw 10 with an offset of -25 gives -15, which becomes 0, and
                    // 4090 plus 20 becomes 4095.
                    for (int i = 0; i < SampleA.Length; i++)
                    {
                        if (SampleA[i] > 4095)
                            SampleA[i] = 4095;
                        if (SampleB[i] > 4095)
                            SampleB[i] = 4095;
                        if (SampleC[i] > 4095)
                            SampleC[i] = 4095;
                        if (SampleD[i] > 4095)
                            SampleD[i] = 4095;
                        if (SampleA[i] < 0)
                            SampleA[i] = 0;
                        if (SampleB[i] < 0)
                            SampleB[i] = 0;
                        if (SampleC[i] < 0)
                            SampleC[i] = 0;
                        if (SampleD[i] < 0)
                            SampleD[i] = 0;
                    }
                    // The first two reply bytes go to DataPacket unmasked, so the high four bits
                    // of byte 1 reach it even though only the low four chose the layout. The float
                    // values are passed after the NaN and range cleaning above.
                    return new DataPacket(RX_Buf[0], RX_Buf[1], SampleA, SampleB, SampleC, SampleD, TempA, TempB, TempC, TempD);
        }
    }
}
