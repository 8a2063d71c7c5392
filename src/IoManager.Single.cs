/*
 * Runs one capture exchange with the instrument, either over the FTDI handle with FT_Write/FT_Read
 * or, in demo mode, through VS.Write/VS.Read. The steps must run in order: a start request, a poll
 * loop that repeats until reply byte 6 reads 0xFF, a read request, and then decoding of that last
 * reply. Each stage changes only byte 0 of the request array that IoCtrlPackage produced, so the
 * rest of the request stays fixed for the whole cycle. The reply holds header bytes, four float
 * supply readings at bytes 8 to 23, and sample frames from 0x60 on. The method also reads shared
 * state: backWorker for cancellation, and OffsetsY with the VoltageRange fields for per-channel
 * correction.
 */
using System;
using System.Threading;

using static IXVOTIX.FTDI;

namespace IXVOTIX
{
    public partial class IoManager
    {

        /// <summary>
        /// Runs one full capture cycle: sends the control request, polls until the capture is
        /// ready, fetches the data, then decodes the channels and supply voltages. Returns null if
        /// the user cancels or if any transfer fails, and in both cases no partial packet is built.
        /// A null return after a failed transfer also means IoRecover has already run.
        /// The Sparkscope passes its own request code and gets the Sparkscope decoding.
        /// </summary>
        private DataPacket DataTransferSingle(byte request = IoControlPackage.SINGLE_REQUEST)
        {
            try
            {
                FT_STATUS Status = FT_STATUS.FT_OK;
                // Each request is 64 bytes and each reply 4096 bytes. The success checks compare
                // the transferred counts against these two sizes, so a short transfer in either
                // direction counts as a failure.
                uint bytesSent = 64;
                uint bytesRecv = 4096;
                uint bytesWritten = 0;
                uint bytesRead = 0;
                // outBufMin is replaced at once by the control package's request array, so that
                // array must hold at least 64 bytes for FT_Write to send bytesSent of it. inBufMax
                // is reused for every reply in the cycle.
                byte[] outBufMin = new byte[bytesSent];
                byte[] inBufMax = new byte[bytesRecv];
                lock (new Object())
                {
                    // Byte 0 carries the command code. The other bytes come from the current
                    // control package and stay unchanged for the rest of the cycle, since later
                    // stages rewrite only byte 0.
                    outBufMin = IoCtrlPackage.ToRequestArray();
                    outBufMin[0] = request;
                    if (IsDemoMode)
                    {
                        // In demo mode the counts are set to the full sizes up front, so the
                        // success check below depends on the returned Status alone.
                        bytesWritten = bytesSent; 
                        Status = VS.Write(outBufMin);
                    }
                    else
                    Status = FT_Write(HandleFT, outBufMin, bytesSent, ref bytesWritten);
                }
                // The reply to the start request is only checked for size and status. Its contents
                // are overwritten by the first poll reply.
                if (IsDemoMode)
                {
                    bytesRead = bytesRecv;
                    Status = VS.Read(inBufMax);
                }
                else 
                Status = FT_Read(HandleFT, inBufMax, bytesRecv, ref bytesRead);
                // The same three-part test of status, bytes written and bytes read follows every
                // exchange in this method.
                if (Status != FT_STATUS.FT_OK || bytesWritten != bytesSent || bytesRead != bytesRecv)
                {
                    IoRecover();
                    return null;
                }
                // Polling reuses the same request bytes with only the command code changed.
                outBufMin[0] = IoControlPackage.POLL_REQUEST;
                do
                {
                    // Cancellation is checked before each poll, so a cancel takes effect at most
                    // one poll exchange and one 30 ms pause after it is requested.
                    if (backWorker.CancellationPending == true)
                    {
                        // The cancel reply is read and checked for size and status, but its
                        // content is not used.
                        outBufMin[0] = IoControlPackage.CANCEL_REQUEST; // stop while recording
                        if (IsDemoMode)
                        {
                            bytesWritten = bytesSent;
                            bytesRead = bytesRecv;
                            Status = VS.Write(outBufMin);
                            Status = VS.Read(inBufMax);
                        }
                        else
                        {
                            Status = FT_Write(HandleFT, outBufMin, bytesSent, ref bytesWritten);
                            Status = FT_Read(HandleFT, inBufMax, bytesRecv, ref bytesRead);
                        }
                        // A failed cancel exchange triggers recovery. A successful one still
                        // returns null, so the return value alone does not tell a clean cancel
                        // from a failed one.
                        if (Status != FT_STATUS.FT_OK || bytesWritten != bytesSent || bytesRead != bytesRecv)
                        {
                            IoRecover();
                            return null;
                        }
                        return null;
                    }
                    if (IsDemoMode)
                    { 
                        bytesWritten = bytesSent;
                        bytesRead = bytesRecv;
                        Status = VS.Write(outBufMin);
                        Status = VS.Read(inBufMax);
                    }
                    else 
                    {
                        Status = FT_Write(HandleFT, outBufMin, bytesSent, ref bytesWritten);
                        Status = FT_Read(HandleFT, inBufMax, bytesRecv, ref bytesRead);
                    }
                    // The loop only continues after a complete, successful exchange. Any value
                    // other than 0xFF at reply offset 6 means another poll follows.
                    if (Status != FT_STATUS.FT_OK || bytesWritten != bytesSent || bytesRead != bytesRecv)
                    {
                        IoRecover();
                        return null;
                    }
                    // The pause also runs after the poll that reports completion, so a capture
                    // that is ready on the first poll still costs one 30 ms delay. There is no
                    // poll limit: the loop ends only on completion, cancellation or a failed
                    // exchange.
                    Thread.Sleep(30);
                } while (inBufMax[0x06] != 0xFF);    // data acquired
                // The data reply replaces the last poll reply in inBufMax, and it is the buffer
                // decoded below.
                outBufMin[0] = IoControlPackage.READ_SINGLE_REQUEST; // request data
                if (IsDemoMode)
                {
                    bytesWritten = bytesSent;
                    bytesRead = bytesRecv;
                    Status = VS.Write(outBufMin);
                    Status = VS.Read(inBufMax);
                }
                else 
                {
                    Status = FT_Write(HandleFT, outBufMin, bytesSent, ref bytesWritten);
                    Status = FT_Read(HandleFT, inBufMax, bytesRecv, ref bytesRead);
                }
                if (Status != FT_STATUS.FT_OK || bytesWritten != bytesSent || bytesRead != bytesRecv)
                {
                    IoRecover();
                    return null;
                }
                // The Sparkscope path returns here, before channel decoding. Its 16-bit argument
                // is built little-endian from request bytes 8 and 9, which still hold the control
                // package's values because only byte 0 was rewritten. For example, bytes 0x10 and
                // 0x27 give 0x2710 = 10000.
                if (request == IoControlPackage.SPARKSCOPE_SINGLE_REQUEST)
                    return DecodeSparkscope(inBufMax, (UInt16)(outBufMin[8] + (outBufMin[9] << 8)));
                // The sample count is a little-endian 16-bit value in reply bytes 4 and 5. For
                // example, 0x2C then 0x01 gives 0x012C = 300.
                int numSamples = inBufMax[0x04] + (inBufMax[0x05] << 8); // get the number of samples
                if (numSamples < 2)           // 2 is minimal for single-step trigger issue.
                    numSamples = 2;
                // This limit keeps every sample frame inside the reply. Samples start at 0x60 and
                // take 8 bytes each, so (4096 - 96) / 8 = 500. A count of 0xFFFF becomes 500, and
                // the last frame then ends at byte 96 + 8*499 + 7 = 4095.
                if (numSamples > (int)(bytesRecv - 0x60) / 8)
                    numSamples = (int)(bytesRecv - 0x60) / 8;
                // All four arrays share one length, which lets the later loops index every channel
                // using any one array's length.
                double[] bufChA = new double[numSamples];    // channel data buffer
                double[] bufChB = new double[numSamples];    // channel data buffer
                double[] bufChC = new double[numSamples];    // channel data buffer
                double[] bufChD = new double[numSamples];    // channel data buffer
                // 2047.5 is the midpoint of the 0 to 4095 range. A channel the selected mode does
                // not decode keeps this value for every sample, up to the offset step below.
                for (int i = 0; i < bufChA.Length; i++)
                {
                    // init buffers to mid-scale voltages
                    bufChA[i] = 2047.5;
                    bufChB[i] = 2047.5;
                    bufChC[i] = 2047.5;
                    bufChD[i] = 2047.5;
                }
                // The low nibble of reply byte 1 selects which channels are decoded: 0x00 none;
                // 0x01 to 0x03 A and B; 0x04, 0x08 and 0x0C C and D; 0x06 B and C; 0x09 A and D;
                // and 0x05, 0x07 and 0x0A to 0x0F all four.
                switch ((byte)(inBufMax[0x01] & 0x0f))
                {
                    // Mode 0x00 decodes nothing, so all four channels stay at mid-scale and only
                    // the supply readings and offsets below shape the packet.
                    case 0x00:
                        break;
                    case 0x01:
                        for (int i = 0; i < bufChA.Length; i++) 
                        { 
                            // Each sample occupies an 8-byte frame starting at 0x60 + 8*i, with A,
                            // B, C and D as little-endian 16-bit values at frame offsets 0, 2, 4
                            // and 6. For i = 2, A comes from bytes 0x70 and 0x71.
                            bufChA[i] = inBufMax[(8 * i) + 0x60] + (inBufMax[(8 * i) + 0x61] << 8);
                            bufChB[i] = inBufMax[(8 * i) + 0x62] + (inBufMax[(8 * i) + 0x63] << 8);
                            // Raw values above the 12-bit maximum are clamped. Bytes 0x34 then
                            // 0x12 give 0x1234 = 4660, which becomes 4095.
                            if (bufChA[i] > 4095)
                                bufChA[i] = 4095;
                            if (bufChB[i] > 4095)
                                bufChB[i] = 4095;
                            if (bufChA[i] < 0)
                                bufChA[i] = 0;
                            if (bufChB[i] < 0)
                                bufChB[i] = 0;
                        }
                        break;
                    case 0x02:
                        for (int i = 0; i < bufChA.Length; i++) 
                        { 
                            bufChA[i] = inBufMax[(8 * i) + 0x60] + (inBufMax[(8 * i) + 0x61] << 8);
                            bufChB[i] = inBufMax[(8 * i) + 0x62] + (inBufMax[(8 * i) + 0x63] << 8);
                            if (bufChA[i] > 4095)
                                bufChA[i] = 4095;
                            if (bufChB[i] > 4095)
                                bufChB[i] = 4095;
                            if (bufChA[i] < 0)
                                bufChA[i] = 0;
                            if (bufChB[i] < 0)
                                bufChB[i] = 0;
                         }
                        break;
                    case 0x03:
                        for (int i = 0; i < bufChA.Length; i++) 
                        { 
                            bufChA[i] = inBufMax[(8 * i) + 0x60] + (inBufMax[(8 * i) + 0x61] << 8);
                            bufChB[i] = inBufMax[(8 * i) + 0x62] + (inBufMax[(8 * i) + 0x63] << 8);
                            if (bufChA[i] > 4095)
                                bufChA[i] = 4095;
                            if (bufChB[i] > 4095)
                                bufChB[i] = 4095;
                            if (bufChA[i] < 0)
                                bufChA[i] = 0;
                            if (bufChB[i] < 0)
                                bufChB[i] = 0;
                         }
                        break;
                    case 0x04:
                        for (int i = 0; i < bufChC.Length; i++) 
                        { 
                            // Mode 0x04 reads only the C and D slots at frame offsets 4 and 6, so
                            // A and B stay at mid-scale.
                            bufChC[i] = inBufMax[(8 * i) + 0x64] + (inBufMax[(8 * i) + 0x65] << 8);
                            bufChD[i] = inBufMax[(8 * i) + 0x66] + (inBufMax[(8 * i) + 0x67] << 8);
                            if (bufChC[i] > 4095)
                                bufChC[i] = 4095;
                            if (bufChD[i] > 4095)
                                bufChD[i] = 4095;
                            if (bufChC[i] < 0)
                                bufChC[i] = 0;
                            if (bufChD[i] < 0)
                                bufChD[i] = 0;
                         }
                        break;
                    case 0x05:
                        for (int i = 0; i < bufChA.Length; i++)
                        {
                            bufChA[i] = inBufMax[(8 * i) + 0x60] + (inBufMax[(8 * i) + 0x61] << 8);
                            bufChB[i] = inBufMax[(8 * i) + 0x62] + (inBufMax[(8 * i) + 0x63] << 8);
                            bufChC[i] = inBufMax[(8 * i) + 0x64] + (inBufMax[(8 * i) + 0x65] << 8);
                            bufChD[i] = inBufMax[(8 * i) + 0x66] + (inBufMax[(8 * i) + 0x67] << 8);
                            if (bufChA[i] > 4095)
                                bufChA[i] = 4095;
                            if (bufChB[i] > 4095)
                                bufChB[i] = 4095;
                            if (bufChC[i] > 4095)
                                bufChC[i] = 4095;
                            if (bufChD[i] > 4095)
                                bufChD[i] = 4095;
                            if (bufChA[i] < 0)
                                bufChA[i] = 0;
                            if (bufChB[i] < 0)
                                bufChB[i] = 0;
                            if (bufChC[i] < 0)
                                bufChC[i] = 0;
                            if (bufChD[i] < 0)
                                bufChD[i] = 0;
                        }
                        break;
                    case 0x06:
                        for (int i = 0; i < bufChB.Length; i++)
                        {
                            // Mode 0x06 takes B and C, the middle two slots of each frame, leaving
                            // A and D at mid-scale.
                            bufChB[i] = inBufMax[(8 * i) + 0x62] + (inBufMax[(8 * i) + 0x63] << 8);
                            bufChC[i] = inBufMax[(8 * i) + 0x64] + (inBufMax[(8 * i) + 0x65] << 8);
                            if (bufChB[i] > 4095)
                                bufChB[i] = 4095;
                            if (bufChC[i] > 4095)
                                bufChC[i] = 4095;
                            if (bufChB[i] < 0)
                                bufChB[i] = 0;
                            if (bufChC[i] < 0)
                                bufChC[i] = 0;
                        }
                        break;
                    case 0x07:
                        for (int i = 0; i < bufChA.Length; i++)
                        {
                            bufChA[i] = inBufMax[(8 * i) + 0x60] + (inBufMax[(8 * i) + 0x61] << 8);
                            bufChB[i] = inBufMax[(8 * i) + 0x62] + (inBufMax[(8 * i) + 0x63] << 8);
                            bufChC[i] = inBufMax[(8 * i) + 0x64] + (inBufMax[(8 * i) + 0x65] << 8);
                            bufChD[i] = inBufMax[(8 * i) + 0x66] + (inBufMax[(8 * i) + 0x67] << 8);
                            if (bufChA[i] > 4095)
                                bufChA[i] = 4095;
                            if (bufChB[i] > 4095)
                                bufChB[i] = 4095;
                            if (bufChC[i] > 4095)
                                bufChC[i] = 4095;
                            if (bufChD[i] > 4095)
                                bufChD[i] = 4095;
                            if (bufChA[i] < 0)
                                bufChA[i] = 0;
                            if (bufChB[i] < 0)
                                bufChB[i] = 0;
                            if (bufChC[i] < 0)
                                bufChC[i] = 0;
                            if (bufChD[i] < 0)
                                bufChD[i] = 0;
                        }
                        break;
                    case 0x08:
                        for (int i = 0; i < bufChC.Length; i++) 
                        { 
                            bufChC[i] = inBufMax[(8 * i) + 0x64] + (inBufMax[(8 * i) + 0x65] << 8);
                            bufChD[i] = inBufMax[(8 * i) + 0x66] + (inBufMax[(8 * i) + 0x67] << 8);
                            if (bufChC[i] > 4095)
                                bufChC[i] = 4095;
                            if (bufChD[i] > 4095)
                                bufChD[i] = 4095;
                            if (bufChC[i] < 0)
                                bufChC[i] = 0;
                            if (bufChD[i] < 0)
                                bufChD[i] = 0;
                        }
                        break;
                    case 0x09:
                        for (int i = 0; i < bufChA.Length; i++)
                        {
                            // Mode 0x09 takes A and D, the first and last slots of each frame,
                            // leaving B and C at mid-scale.
                            bufChA[i] = inBufMax[(8 * i) + 0x60] + (inBufMax[(8 * i) + 0x61] << 8);
                            bufChD[i] = inBufMax[(8 * i) + 0x66] + (inBufMax[(8 * i) + 0x67] << 8);
                            if (bufChA[i] > 4095)
                                bufChA[i] = 4095;
                            if (bufChD[i] > 4095)
                                bufChD[i] = 4095;
                            if (bufChA[i] < 0)
                                bufChA[i] = 0;
                            if (bufChD[i] < 0)
                                bufChD[i] = 0;
                        }
                        break;
                    case 0x0A:
                        for (int i = 0; i < bufChA.Length; i++)
                        {
                            bufChA[i] = inBufMax[(8 * i) + 0x60] + (inBufMax[(8 * i) + 0x61] << 8);
                            bufChB[i] = inBufMax[(8 * i) + 0x62] + (inBufMax[(8 * i) + 0x63] << 8);
                            bufChC[i] = inBufMax[(8 * i) + 0x64] + (inBufMax[(8 * i) + 0x65] << 8);
                            bufChD[i] = inBufMax[(8 * i) + 0x66] + (inBufMax[(8 * i) + 0x67] << 8);
                            if (bufChA[i] > 4095)
                                bufChA[i] = 4095;
                            if (bufChB[i] > 4095)
                                bufChB[i] = 4095;
                            if (bufChC[i] > 4095)
                                bufChC[i] = 4095;
                            if (bufChD[i] > 4095)
                                bufChD[i] = 4095;
                            if (bufChA[i] < 0)
                                bufChA[i] = 0;
                            if (bufChB[i] < 0)
                                bufChB[i] = 0;
                            if (bufChC[i] < 0)
                                bufChC[i] = 0;
                            if (bufChD[i] < 0)
                                bufChD[i] = 0;
                        }
                        break;
                    case 0x0B:
                        for (int i = 0; i < bufChA.Length; i++)
                        {
                            bufChA[i] = inBufMax[(8 * i) + 0x60] + (inBufMax[(8 * i) + 0x61] << 8);
                            bufChB[i] = inBufMax[(8 * i) + 0x62] + (inBufMax[(8 * i) + 0x63] << 8);
                            bufChC[i] = inBufMax[(8 * i) + 0x64] + (inBufMax[(8 * i) + 0x65] << 8);
                            bufChD[i] = inBufMax[(8 * i) + 0x66] + (inBufMax[(8 * i) + 0x67] << 8);
                            if (bufChA[i] > 4095)
                                bufChA[i] = 4095;
                            if (bufChB[i] > 4095)
                                bufChB[i] = 4095;
                            if (bufChC[i] > 4095)
                                bufChC[i] = 4095;
                            if (bufChD[i] > 4095)
                                bufChD[i] = 4095;
                            if (bufChA[i] < 0)
                                bufChA[i] = 0;
                            if (bufChB[i] < 0)
                                bufChB[i] = 0;
                            if (bufChC[i] < 0)
                                bufChC[i] = 0;
                            if (bufChD[i] < 0)
                                bufChD[i] = 0;
                        }
                        break;
                    case 0x0C:
                        for (int i = 0; i < bufChC.Length; i++)
                        {
                            bufChC[i] = inBufMax[(8 * i) + 0x64] + (inBufMax[(8 * i) + 0x65] << 8);
                            bufChD[i] = inBufMax[(8 * i) + 0x66] + (inBufMax[(8 * i) + 0x67] << 8);
                            if (bufChC[i] > 4095)
                                bufChC[i] = 4095;
                            if (bufChD[i] > 4095)
                                bufChD[i] = 4095;
                            if (bufChC[i] < 0)
                                bufChC[i] = 0;
                            if (bufChD[i] < 0)
                                bufChD[i] = 0;
                        }
                        break;
                    case 0x0D:
                        for (int i = 0; i < bufChA.Length; i++)
                        {
                            bufChA[i] = inBufMax[(8 * i) + 0x60] + (inBufMax[(8 * i) + 0x61] << 8);
                            bufChB[i] = inBufMax[(8 * i) + 0x62] + (inBufMax[(8 * i) + 0x63] << 8);
                            bufChC[i] = inBufMax[(8 * i) + 0x64] + (inBufMax[(8 * i) + 0x65] << 8);
                            bufChD[i] = inBufMax[(8 * i) + 0x66] + (inBufMax[(8 * i) + 0x67] << 8);
                            if (bufChA[i] > 4095)
                                bufChA[i] = 4095;
                            if (bufChB[i] > 4095)
                                bufChB[i] = 4095;
                            if (bufChC[i] > 4095)
                                bufChC[i] = 4095;
                            if (bufChD[i] > 4095)
                                bufChD[i] = 4095;
                            if (bufChA[i] < 0)
                                bufChA[i] = 0;
                            if (bufChB[i] < 0)
                                bufChB[i] = 0;
                            if (bufChC[i] < 0)
                                bufChC[i] = 0;
                            if (bufChD[i] < 0)
                                bufChD[i] = 0;
                        }
                        break;
                    case 0x0E:
                        for (int i = 0; i < bufChA.Length; i++)
                        {
                            bufChA[i] = inBufMax[(8 * i) + 0x60] + (inBufMax[(8 * i) + 0x61] << 8);
                            bufChB[i] = inBufMax[(8 * i) + 0x62] + (inBufMax[(8 * i) + 0x63] << 8);
                            bufChC[i] = inBufMax[(8 * i) + 0x64] + (inBufMax[(8 * i) + 0x65] << 8);
                            bufChD[i] = inBufMax[(8 * i) + 0x66] + (inBufMax[(8 * i) + 0x67] << 8);
                            if (bufChA[i] > 4095)
                                bufChA[i] = 4095;
                            if (bufChB[i] > 4095)
                                bufChB[i] = 4095;
                            if (bufChC[i] > 4095)
                                bufChC[i] = 4095;
                            if (bufChD[i] > 4095)
                                bufChD[i] = 4095;
                            if (bufChA[i] < 0)
                                bufChA[i] = 0;
                            if (bufChB[i] < 0)
                                bufChB[i] = 0;
                            if (bufChC[i] < 0)
                                bufChC[i] = 0;
                            if (bufChD[i] < 0)
                                bufChD[i] = 0;
                        }
                        break;
                    case 0x0F:
                        for (int i = 0; i < bufChA.Length; i++)
                        {
                            bufChA[i] = inBufMax[(8 * i) + 0x60] + (inBufMax[(8 * i) + 0x61] << 8);
                            bufChB[i] = inBufMax[(8 * i) + 0x62] + (inBufMax[(8 * i) + 0x63] << 8);
                            bufChC[i] = inBufMax[(8 * i) + 0x64] + (inBufMax[(8 * i) + 0x65] << 8);
                            bufChD[i] = inBufMax[(8 * i) + 0x66] + (inBufMax[(8 * i) + 0x67] << 8);
                            if (bufChA[i] > 4095)
                                bufChA[i] = 4095;
                            if (bufChB[i] > 4095)
                                bufChB[i] = 4095;
                            if (bufChC[i] > 4095)
                                bufChC[i] = 4095;
                            if (bufChD[i] > 4095)
                                bufChD[i] = 4095;
                            if (bufChA[i] < 0)
                                bufChA[i] = 0;
                            if (bufChB[i] < 0)
                                bufChB[i] = 0;
                            if (bufChC[i] < 0)
                                bufChC[i] = 0;
                            if (bufChD[i] < 0)
                                bufChD[i] = 0;
                        }
                        break;
                    default:
                        for (int i = 0; i < bufChA.Length; i++) 
                        { 
                            bufChA[i] = inBufMax[(8 * i) + 0x60] + (inBufMax[(8 * i) + 0x61] << 8);
                            bufChB[i] = inBufMax[(8 * i) + 0x62] + (inBufMax[(8 * i) + 0x63] << 8);
                            if (bufChA[i] > 4095)
                                bufChA[i] = 4095;
                            if (bufChB[i] > 4095)
                                bufChB[i] = 4095;
                            if (bufChA[i] < 0)
                                bufChA[i] = 0;
                            if (bufChB[i] < 0)
                                bufChB[i] = 0;
                        }
                        break;
                }
                // extract the four voltage data (V1, V2, V3, V4) from the InBuffer
                double voltA = BitConverter.ToSingle(inBufMax, 8);
                // Like voltA, the other supply readings are 4-byte floats at offsets 12, 16 and
                // 20. BitConverter reads them in the machine's byte order, and they are widened to
                // double.
                double voltB = BitConverter.ToSingle(inBufMax, 12);
                double voltC = BitConverter.ToSingle(inBufMax, 16);
                double voltD = BitConverter.ToSingle(inBufMax, 20);           
                // NaN has to be caught here because the range test below compares false for NaN
                // and would let it through. Infinite values are zeroed here as well.
                if (Double.IsInfinity(voltA) || Double.IsNaN(voltA))
                    voltA = 0;
                if (Double.IsInfinity(voltB) || Double.IsNaN(voltB))
                    voltB = 0;
                if (Double.IsInfinity(voltC) || Double.IsNaN(voltC))
                    voltC = 0;
                if (Double.IsInfinity(voltD) || Double.IsNaN(voltD))
                    voltD = 0;
                // Readings beyond plus or minus 18, with a small tolerance above 18, are replaced
                // by 0 like the NaN and infinite cases. A result of exactly 0 can therefore be
                // either a real zero or a rejected value.
                if (voltA < -18.000001 || voltA > 18.000001)
                    voltA = 0;
                if (voltB < -18.000001 || voltB > 18.000001)
                    voltB = 0;
                if (voltC < -18.000001 || voltC > 18.000001)
                    voltC = 0;
                if (voltD < -18.000001 || voltD > 18.000001)
                    voltD = 0;
                // OffsetsY holds four entries per voltage range, one per channel in A, B, C, D
                // order. The ranges are 1-based, so channel C at range 3 reads index 4*2 + 2 = 10,
                // and a range of 0 gives a negative index and an exception.
                double offsetA = OffsetsY[(4 * (VoltageRangeA - 1)) + 0];
                double offsetB = OffsetsY[(4 * (VoltageRangeB - 1)) + 1];
                double offsetC = OffsetsY[(4 * (VoltageRangeC - 1)) + 2];
                double offsetD = OffsetsY[(4 * (VoltageRangeD - 1)) + 3];
                // Offsets are applied only to device data. They also shift channels left at
                // mid-scale, so 2047.5 with an offset of -12 becomes 2035.5.
                if(!IsDemoMode)
                {
                    for (int i = 0; i < bufChA.Length; i++)
                    {
                        bufChA[i] += offsetA;
                        bufChB[i] += offsetB;
                        bufChC[i] += offsetC;
                        bufChD[i] += offsetD;
                    }
                }
                // The second clamp is needed because offsets can push values past either end of 0
                // to 4095. For example, 4090 with an offset of 20 gives 4110 and is cut to 4095,
                // and 5 with an offset of -8 gives -3 and is raised to 0.
                for (int i = 0; i < bufChA.Length; i++)
                {
                    if (bufChA[i] > 4095)
                        bufChA[i] = 4095;
                    if (bufChB[i] > 4095)
                        bufChB[i] = 4095;
                    if (bufChC[i] > 4095)
                        bufChC[i] = 4095;
                    if (bufChD[i] > 4095)
                        bufChD[i] = 4095;
                    if (bufChA[i] < 0)
                        bufChA[i] = 0;
                    if (bufChB[i] < 0)
                        bufChB[i] = 0;
                    if (bufChC[i] < 0)
                        bufChC[i] = 0;
                    if (bufChD[i] < 0)
                        bufChD[i] = 0;
                }
                // Reply bytes 0 and 1 pass through unchanged, so the packet receives all of byte
                // 1, including the upper nibble that the mode switch masked off.
                return new DataPacket(inBufMax[0x00], inBufMax[0x01], bufChA, bufChB, bufChC, bufChD, voltA, voltB, voltC, voltD);
            }
            catch (Exception)
            {
                // Exceptions, such as an out-of-range OffsetsY index, reach the caller with their
                // original stack trace. Unlike the failed-transfer paths, no recovery runs for
                // them.
                throw;
            }
        }
    }
}
