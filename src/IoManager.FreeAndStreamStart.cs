/*
 * Performs one request-and-reply exchange with the acquisition device, either through the FTDI
 * driver or, in demo mode, through VS. DataTransferFree sends a free-mode request and checks the
 * 4096-byte reply. It then decodes up to four 12-bit channels and four float averages, adds
 * per-range offsets and returns them as a DataPacket. DataTransferStreamStart sends the
 * stream-start request and reads its reply without decoding it. Both build the 64-byte request
 * from IoCtrlPackage, overwrite its first byte with the request code, and write before reading.
 */
using System;
using System.Windows.Forms;

namespace IXVOTIX
{
	public partial class IoManager
	{
		/// <summary>
		/// Returns null after calling IoRecover when the exchange fails, so callers must handle a
		/// null packet. Otherwise all four channel arrays have the same length, between 2 and 500,
		/// and every sample lies in 0 to 4095.
		/// </summary>
		DataPacket DataTransferFree()
		{
		    try
		    {
		        var status = FT_STATUS.FT_OK;
		        // The request is always sent as 64 bytes and the reply must arrive as exactly
		        // 4096; both sizes are also the byte counts checked after the exchange.
		        uint cmdTx = 64;
		        uint cmdRx = 4096;
		        uint txBytes = 0;
		        uint rxBytes = 0;
		        var cmdArray = new byte[cmdTx];
		        var resultArray = new byte[cmdRx];

		        lock (new object())
		        {
		            // The freshly allocated buffer is replaced by the packaged control settings;
		            // that array must hold at least 64 bytes because FT_Write is told to send
		            // cmdTx bytes from it.
		            cmdArray = IoCtrlPackage.ToRequestArray();
		            cmdArray[0] = IoControlPackage.FREE_REQUEST; // трансфер в режиме нескольких каналов, хотя бы 2 из которых с АЦП
		            // In demo mode txBytes is set to the full size by hand, so the count check
		            // below depends only on the status that VS returns.
		            if (IsDemoMode) { txBytes = cmdTx; status = VS.Write(cmdArray); } else { status = FTDI.FT_Write(HandleFT, cmdArray, cmdTx, ref txBytes); }
		        }

		        // The read status replaces the write status, so the check below judges the
		        // exchange by the read result plus the two byte counts.
		        if (IsDemoMode) { rxBytes = cmdRx; status = VS.Read(resultArray); } else { status = FTDI.FT_Read(HandleFT, resultArray, cmdRx, ref rxBytes); }

		        // A short write or read counts as a failure even when status is OK, and recovery
		        // runs before the caller sees null.
		        if (status != FT_STATUS.FT_OK || txBytes != cmdTx || rxBytes != cmdRx)
		        {
		            IoRecover();
		            return null;
		        }

		        // Bytes 4 and 5 hold the sample count low byte first; for example 0xF4 and 0x01
		        // give 244 + 256 = 500.
		        var sampleCount = resultArray[4] + resultArray[5] * 256;
		        // At least two samples are always allocated, even when the device reports 0 or 1, and
		        // at most the 500 whose 8-byte records fit in the reply after its 96-byte header.
		        if (sampleCount < 2) { sampleCount = 2; }
		        if (sampleCount > (int)(cmdRx - 96) / 8) { sampleCount = (int)(cmdRx - 96) / 8; }

		        var Array_A = new double[sampleCount];
		        var Array_B = new double[sampleCount];
		        var Array_P = new double[sampleCount];
		        var Array_T = new double[sampleCount];

		        // Channels that the selected mode does not decode keep 2047.5, half of the 4095
		        // full scale, so every array still has a value at every index.
		        for (int i = 0; i < Array_A.Length; i++)
		        {
		            Array_A[i] = 2047.5; Array_B[i] = 2047.5; Array_P[i] = 2047.5; Array_T[i] = 2047.5;
		        }

		        // The low four bits of byte 1 select which channels are present. Sample i is an
		        // 8-byte record at 96 + 8i holding A, B, P and T as little-endian 16-bit words;
		        // for i = 2, A comes from bytes 112 and 113 and T from 118 and 119. Modes 1 to 3
		        // fill A and B; modes 4, 8 and 12 fill P and T; mode 6 fills B and P; mode 9 fills
		        // A and T; the others above 0 fill all four.
		        switch (resultArray[1] & (0x0F)) // вариант режима
		        {
		            // Mode 0 decodes nothing, leaving every channel at 2047.5.
		            case 0: break; // ошибка разбора пакета
		            case 15: // A B P T
		                // Two bytes can give up to 65535, so each decoded value is clamped into 0
		                // to 4095 here, and again after the offsets are added.
		                for (int i = 0; i < Array_A.Length; i++) { Array_A[i] = resultArray[i * 8 + 96] + resultArray[i * 8 + 97] * 256; Array_B[i] = resultArray[i * 8 + 98] + resultArray[i * 8 + 99] * 256; Array_P[i] = resultArray[i * 8 + 100] + resultArray[i * 8 + 101] * 256; Array_T[i] = resultArray[i * 8 + 102] + resultArray[i * 8 + 103] * 256; if (Array_A[i] > 4095) { Array_A[i] = 4095; } if (Array_B[i] > 4095) { Array_B[i] = 4095; } if (Array_P[i] > 4095) { Array_P[i] = 4095; } if (Array_T[i] > 4095) { Array_T[i] = 4095; } if (Array_A[i] < 0) { Array_A[i] = 0; } if (Array_B[i] < 0) { Array_B[i] = 0; } if (Array_P[i] < 0) { Array_P[i] = 0; } if (Array_T[i] < 0) { Array_T[i] = 0; } }
		                break;
		            case 14: // A B P T
		                for (int i = 0; i < Array_A.Length; i++) { Array_A[i] = resultArray[i * 8 + 96] + resultArray[i * 8 + 97] * 256; Array_B[i] = resultArray[i * 8 + 98] + resultArray[i * 8 + 99] * 256; Array_P[i] = resultArray[i * 8 + 100] + resultArray[i * 8 + 101] * 256; Array_T[i] = resultArray[i * 8 + 102] + resultArray[i * 8 + 103] * 256; if (Array_A[i] > 4095) { Array_A[i] = 4095; } if (Array_B[i] > 4095) { Array_B[i] = 4095; } if (Array_P[i] > 4095) { Array_P[i] = 4095; } if (Array_T[i] > 4095) { Array_T[i] = 4095; } if (Array_A[i] < 0) { Array_A[i] = 0; } if (Array_B[i] < 0) { Array_B[i] = 0; } if (Array_P[i] < 0) { Array_P[i] = 0; } if (Array_T[i] < 0) { Array_T[i] = 0; } }
		                break;
		            case 13: // A B P T
		                for (int i = 0; i < Array_A.Length; i++) { Array_A[i] = resultArray[i * 8 + 96] + resultArray[i * 8 + 97] * 256; Array_B[i] = resultArray[i * 8 + 98] + resultArray[i * 8 + 99] * 256; Array_P[i] = resultArray[i * 8 + 100] + resultArray[i * 8 + 101] * 256; Array_T[i] = resultArray[i * 8 + 102] + resultArray[i * 8 + 103] * 256; if (Array_A[i] > 4095) { Array_A[i] = 4095; } if (Array_B[i] > 4095) { Array_B[i] = 4095; } if (Array_P[i] > 4095) { Array_P[i] = 4095; } if (Array_T[i] > 4095) { Array_T[i] = 4095; } if (Array_A[i] < 0) { Array_A[i] = 0; } if (Array_B[i] < 0) { Array_B[i] = 0; } if (Array_P[i] < 0) { Array_P[i] = 0; } if (Array_T[i] < 0) { Array_T[i] = 0; } }
		                break;
		            case 12: // _ _ P T
		                for (int i = 0; i < Array_P.Length; i++) { Array_P[i] = resultArray[i * 8 + 100] + resultArray[i * 8 + 101] * 256; Array_T[i] = resultArray[i * 8 + 102] + resultArray[i * 8 + 103] * 256; if (Array_P[i] > 4095) { Array_P[i] = 4095; } if (Array_T[i] > 4095) { Array_T[i] = 4095; } if (Array_P[i] < 0) { Array_P[i] = 0; } if (Array_T[i] < 0) { Array_T[i] = 0; } }
		                break;
		            case 11: // A B P T
		                for (int i = 0; i < Array_A.Length; i++) { Array_A[i] = resultArray[i * 8 + 96] + resultArray[i * 8 + 97] * 256; Array_B[i] = resultArray[i * 8 + 98] + resultArray[i * 8 + 99] * 256; Array_P[i] = resultArray[i * 8 + 100] + resultArray[i * 8 + 101] * 256; Array_T[i] = resultArray[i * 8 + 102] + resultArray[i * 8 + 103] * 256; if (Array_A[i] > 4095) { Array_A[i] = 4095; } if (Array_B[i] > 4095) { Array_B[i] = 4095; } if (Array_P[i] > 4095) { Array_P[i] = 4095; } if (Array_T[i] > 4095) { Array_T[i] = 4095; } if (Array_A[i] < 0) { Array_A[i] = 0; } if (Array_B[i] < 0) { Array_B[i] = 0; } if (Array_P[i] < 0) { Array_P[i] = 0; } if (Array_T[i] < 0) { Array_T[i] = 0; } }
		                break;
		            case 10: // A B P T
		                for (int i = 0; i < Array_A.Length; i++) { Array_A[i] = resultArray[i * 8 + 96] + resultArray[i * 8 + 97] * 256; Array_B[i] = resultArray[i * 8 + 98] + resultArray[i * 8 + 99] * 256; Array_P[i] = resultArray[i * 8 + 100] + resultArray[i * 8 + 101] * 256; Array_T[i] = resultArray[i * 8 + 102] + resultArray[i * 8 + 103] * 256; if (Array_A[i] > 4095) { Array_A[i] = 4095; } if (Array_B[i] > 4095) { Array_B[i] = 4095; } if (Array_P[i] > 4095) { Array_P[i] = 4095; } if (Array_T[i] > 4095) { Array_T[i] = 4095; } if (Array_A[i] < 0) { Array_A[i] = 0; } if (Array_B[i] < 0) { Array_B[i] = 0; } if (Array_P[i] < 0) { Array_P[i] = 0; } if (Array_T[i] < 0) { Array_T[i] = 0; } }
		                break;
		            case 9: // A _ _ T
		                for (int i = 0; i < Array_A.Length; i++) { Array_A[i] = resultArray[i * 8 + 96] + resultArray[i * 8 + 97] * 256; Array_T[i] = resultArray[i * 8 + 102] + resultArray[i * 8 + 103] * 256; if (Array_A[i] > 4095) { Array_A[i] = 4095; } if (Array_T[i] > 4095) { Array_T[i] = 4095; } if (Array_A[i] < 0) { Array_A[i] = 0; } if (Array_T[i] < 0) { Array_T[i] = 0; } }
		                break;
		            case 8: // _ _ P T
		                for (int i = 0; i < Array_P.Length; i++) { Array_P[i] = resultArray[i * 8 + 100] + resultArray[i * 8 + 101] * 256; Array_T[i] = resultArray[i * 8 + 102] + resultArray[i * 8 + 103] * 256; if (Array_P[i] > 4095) { Array_P[i] = 4095; } if (Array_T[i] > 4095) { Array_T[i] = 4095; } if (Array_P[i] < 0) { Array_P[i] = 0; } if (Array_T[i] < 0) { Array_T[i] = 0; } }
		                break;
		            case 7: // A B P T
		                for (int i = 0; i < Array_A.Length; i++) { Array_A[i] = resultArray[i * 8 + 96] + resultArray[i * 8 + 97] * 256; Array_B[i] = resultArray[i * 8 + 98] + resultArray[i * 8 + 99] * 256; Array_P[i] = resultArray[i * 8 + 100] + resultArray[i * 8 + 101] * 256; Array_T[i] = resultArray[i * 8 + 102] + resultArray[i * 8 + 103] * 256; if (Array_A[i] > 4095) { Array_A[i] = 4095; } if (Array_B[i] > 4095) { Array_B[i] = 4095; } if (Array_P[i] > 4095) { Array_P[i] = 4095; } if (Array_T[i] > 4095) { Array_T[i] = 4095; } if (Array_A[i] < 0) { Array_A[i] = 0; } if (Array_B[i] < 0) { Array_B[i] = 0; } if (Array_P[i] < 0) { Array_P[i] = 0; } if (Array_T[i] < 0) { Array_T[i] = 0; } }
		                break;
		            case 6: // _ B P _
		                for (int i = 0; i < Array_B.Length; i++) { Array_B[i] = resultArray[i * 8 + 98] + resultArray[i * 8 + 99] * 256; Array_P[i] = resultArray[i * 8 + 100] + resultArray[i * 8 + 101] * 256; if (Array_B[i] > 4095) { Array_B[i] = 4095; } if (Array_P[i] > 4095) { Array_P[i] = 4095; } if (Array_B[i] < 0) { Array_B[i] = 0; } if (Array_P[i] < 0) { Array_P[i] = 0; } }
		                break;
		            case 5: // A B P T
		                for (int i = 0; i < Array_A.Length; i++) { Array_A[i] = resultArray[i * 8 + 96] + resultArray[i * 8 + 97] * 256; Array_B[i] = resultArray[i * 8 + 98] + resultArray[i * 8 + 99] * 256; Array_P[i] = resultArray[i * 8 + 100] + resultArray[i * 8 + 101] * 256; Array_T[i] = resultArray[i * 8 + 102] + resultArray[i * 8 + 103] * 256; if (Array_A[i] > 4095) { Array_A[i] = 4095; } if (Array_B[i] > 4095) { Array_B[i] = 4095; } if (Array_P[i] > 4095) { Array_P[i] = 4095; } if (Array_T[i] > 4095) { Array_T[i] = 4095; } if (Array_A[i] < 0) { Array_A[i] = 0; } if (Array_B[i] < 0) { Array_B[i] = 0; } if (Array_P[i] < 0) { Array_P[i] = 0; } if (Array_T[i] < 0) { Array_T[i] = 0; } }
		                break;
		            case 4: // _ _ P T
		                for (int i = 0; i < Array_P.Length; i++) { Array_P[i] = resultArray[i * 8 + 100] + resultArray[i * 8 + 101] * 256; Array_T[i] = resultArray[i * 8 + 102] + resultArray[i * 8 + 103] * 256; if (Array_P[i] > 4095) { Array_P[i] = 4095; } if (Array_T[i] > 4095) { Array_T[i] = 4095; } if (Array_P[i] < 0) { Array_P[i] = 0; } if (Array_T[i] < 0) { Array_T[i] = 0; } }
		                break;
		            case 3: // A B _ _
		                for (int i = 0; i < Array_A.Length; i++) { Array_A[i] = resultArray[i * 8 + 96] + resultArray[i * 8 + 97] * 256; Array_B[i] = resultArray[i * 8 + 98] + resultArray[i * 8 + 99] * 256; if (Array_A[i] > 4095) { Array_A[i] = 4095; } if (Array_B[i] > 4095) { Array_B[i] = 4095; } if (Array_A[i] < 0) { Array_A[i] = 0; } if (Array_B[i] < 0) { Array_B[i] = 0; } }
		                break;
		            case 2: // A B _ _
		                for (int i = 0; i < Array_A.Length; i++) { Array_A[i] = resultArray[i * 8 + 96] + resultArray[i * 8 + 97] * 256; Array_B[i] = resultArray[i * 8 + 98] + resultArray[i * 8 + 99] * 256; if (Array_A[i] > 4095) { Array_A[i] = 4095; } if (Array_B[i] > 4095) { Array_B[i] = 4095; } if (Array_A[i] < 0) { Array_A[i] = 0; } if (Array_B[i] < 0) { Array_B[i] = 0; } }
		                break;
		            case 1: // A B _ _
		                for (int i = 0; i < Array_A.Length; i++) { Array_A[i] = resultArray[i * 8 + 96] + resultArray[i * 8 + 97] * 256; Array_B[i] = resultArray[i * 8 + 98] + resultArray[i * 8 + 99] * 256; if (Array_A[i] > 4095) { Array_A[i] = 4095; } if (Array_B[i] > 4095) { Array_B[i] = 4095; } if (Array_A[i] < 0) { Array_A[i] = 0; } if (Array_B[i] < 0) { Array_B[i] = 0; } }
		                break;
		        }

		        // The four averages are 4-byte floats at offsets 8, 12, 16 and 20, read by
		        // BitConverter in the machine's byte order.
		        var AvgA = BitConverter.ToSingle(resultArray, 8);
		        var AvgB = BitConverter.ToSingle(resultArray, 12);
		        var AvgP = BitConverter.ToSingle(resultArray, 16);
		        var AvgT = BitConverter.ToSingle(resultArray, 20);

		        // Infinite or NaN averages become 0 before the range test, because NaN fails both
		        // comparisons below and would pass through unchanged.
		        if (double.IsInfinity(AvgA) || double.IsNaN(AvgA)) { AvgA = 0; } if (double.IsInfinity(AvgB) || double.IsNaN(AvgB)) { AvgB = 0; } if (double.IsInfinity(AvgP) || double.IsNaN(AvgP)) { AvgP = 0; } if (double.IsInfinity(AvgT) || double.IsNaN(AvgT)) { AvgT = 0; }

		        // Averages outside plus or minus 18, with a small tolerance, are also replaced by
		        // 0, so an out-of-range value looks the same as a zero reading.
		        if (AvgA < -18.000001 || AvgA > 18.000001) { AvgA = 0; }
		        if (AvgB < -18.000001 || AvgB > 18.000001) { AvgB = 0; }
		        if (AvgP < -18.000001 || AvgP > 18.000001) { AvgP = 0; }
		        if (AvgT < -18.000001 || AvgT > 18.000001) { AvgT = 0; }

		        // OffsetsY holds four offsets per voltage range, one per channel slot, at index 4
		        // × (range − 1) + slot. Ranges count from 1, so VoltageRangeC = 3 reads index 4 ×
		        // 2 + 2 = 10. A range of 0 gives a negative index and throws.
		        double oa = OffsetsY[4 * (VoltageRangeA - 1) + 0];
		        double ob = OffsetsY[4 * (VoltageRangeB - 1) + 1];
		        double oc = OffsetsY[4 * (VoltageRangeC - 1) + 2];
		        double od = OffsetsY[4 * (VoltageRangeD - 1) + 3];
		        // Offsets are skipped in demo mode, so simulated samples reach the final clamp as
		        // VS produced them.
		        if (!IsDemoMode)
		            for (int i = 0; i < Array_A.Length; i++)
		            {
		                Array_A[i] += oa;
		                Array_B[i] += ob;
		                Array_P[i] += oc;
		                Array_T[i] += od;
		            }

		        // An offset can push a sample past either end; for example 4090 + 10 = 4100, which
		        // is clamped back to 4095.
		        for (int i = 0; i < Array_A.Length; i++)
		        {
		            if (Array_A[i] > 4095) { Array_A[i] = 4095; }
		            if (Array_B[i] > 4095) { Array_B[i] = 4095; }
		            if (Array_P[i] > 4095) { Array_P[i] = 4095; }
		            if (Array_T[i] > 4095) { Array_T[i] = 4095; }
		            if (Array_A[i] < 0) { Array_A[i] = 0; }
		            if (Array_B[i] < 0) { Array_B[i] = 0; }
		            if (Array_P[i] < 0) { Array_P[i] = 0; }
		            if (Array_T[i] < 0) { Array_T[i] = 0; }
		        }

		        // Bytes 0 and 1 of the reply are passed on unchanged, so the packet keeps the
		        // whole mode byte, not only the low nibble used above.
		        return new DataPacket(resultArray[0], resultArray[1], Array_A, Array_B, Array_P, Array_T, AvgA, AvgB, AvgP, AvgT);
		    }
            catch (Exception) { throw; }
		}

		/// <summary>
		/// запуск потока
		/// </summary>
		void DataTransferStreamStart()
		{
		    // Uses the same 64-byte request and 4096-byte reply exchange as DataTransferFree, but
		    // with the stream-start code. The reply is read only to complete the exchange, and
		    // none of it is inspected.
		    try
		    {
		        var status = FT_STATUS.FT_OK;
		        uint cmdTx = 64;
		        uint cmdRx = 4096;
		        uint txBytes = 0;
		        uint rxBytes = 0;
		        var cmdArray = new byte[cmdTx];
		        var resultArray = new byte[cmdRx];

		        lock (new object())
		        {
		            cmdArray = IoCtrlPackage.ToRequestArray();
		            cmdArray[0] = IoControlPackage.STREAM_START_REQUEST; // начало потока
		            if (IsDemoMode) { txBytes = cmdTx; status = VS.Write(cmdArray); } else { status = FTDI.FT_Write(HandleFT, cmdArray, cmdTx, ref txBytes); }
		        }

		        if (IsDemoMode) { rxBytes = cmdRx; status = VS.Read(resultArray); } else { status = FTDI.FT_Read(HandleFT, resultArray, cmdRx, ref rxBytes); }

		        // A failed or short exchange returns here without calling IoRecover. The method
		        // has no result, so success and failure look the same to the caller.
		        if (status != FT_STATUS.FT_OK || txBytes != cmdTx || rxBytes != cmdRx)
		        {
		            return;
		        }
		    }
		    catch (Exception) { throw; }
		}
	}
}
