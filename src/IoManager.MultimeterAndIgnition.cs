/*
 * Exchanges one fixed-size request and reply with the acquisition hardware on each call, through
 * the FTDI driver or, in demo mode, through VS, and turns the 4096-byte reply into an
 * IoManager.DataPacket. Each method takes the current request from IoCtrlPackage.ToRequestArray,
 * overwrites its command byte, writes 64 bytes and reads 4096 bytes back. The multimeter read
 * decodes up to four raw sample channels, adds per-range offsets from OffsetsY, clamps to 0..4095
 * and derives averages and rail flags. It also advances the shared StreamPacketIndex. The two
 * ignition readers decode an interval trace plus three channels, four float readings and an rpm
 * figure, while the cancel call only checks that the exchange succeeded.
 */
using System;

namespace IXVOTIX
{
	#pragma warning disable 414, 3021
	
	public partial class IoManager
	{
		/// <summary>
		/// Sends command 4 and decodes the reply. Returns null after a failed transfer, having
		/// called IoRecover and DataTransferStreamStart, or when any buffer or OffsetsY index falls
		/// out of range. It reads and updates StreamPacketIndex, so consecutive calls depend on
		/// each other.
		/// </summary>
		private IoManager.DataPacket DataTransferMultimeterRead()
		{
			try
			{
				FT_STATUS ftStatus = FT_STATUS.FT_OK;
				
				// Fixed transfer sizes of 64 bytes out and 4096 bytes back; the length check after
				// the read compares the driver's byte counts with these.
				uint TxPipe = 64U;
				uint RxPipe = 4096U;
				uint NumBytesWritten = 0U;
				uint NumBytesRead = 0U;
				
				byte[] txBuffer = new byte[TxPipe]; //TX pipe
				byte[] rxBuffer = new byte[RxPipe]; //RX pipe
				
				object theLock = new object();
				lock (theLock)
				{

					txBuffer = IoCtrlPackage.ToRequestArray();
					// Byte 0 of the request carries the command code; 4 selects this read.
					txBuffer[0] = 4;

					if (IsDemoMode)
					{
						// In demo mode the byte count is set to the full size, so only VS's status
						// decides whether the length check passes.
						NumBytesWritten = TxPipe;
						ftStatus = VS.Write(txBuffer);
					}
					else
					{

						ftStatus = FTDI.FT_Write(HandleFT, txBuffer, TxPipe, ref NumBytesWritten);
					}

				}
				

				if (IsDemoMode)
				{
					
					NumBytesRead = RxPipe;
					ftStatus = VS.Read(rxBuffer);
				}
				else
				{
					ftStatus = FTDI.FT_Read(HandleFT, rxBuffer, RxPipe, ref NumBytesRead);
				}
				

				
				// Any bad status or short write or read counts as a failed exchange. The link is
				// recovered and the stream restarted before returning null, so callers must handle
				// null.
				if (ftStatus != FT_STATUS.FT_OK || NumBytesWritten != TxPipe || NumBytesRead != RxPipe)
				{
					IoRecover();
					DataTransferStreamStart();
					return null;
				}
				
				// Bytes 4..5 are a little-endian count. Values 0 and 1 are raised to 2, and the
				// count is then scaled by how far the packet index in byte 6 has moved.
				int NumFullPackedReceived = rxBuffer[4] + (rxBuffer[5] << 8);
				
				if (NumFullPackedReceived < 2) { NumFullPackedReceived = 2; }
				
				int IndexOffset = 96;
				// indexChange compares the reply's packet index with the one stored by the
				// previous call. The stored value is updated right away, so a reply that later
				// fails to decode still advances it.
				int indexChange = rxBuffer[6] - StreamPacketIndex;
				StreamPacketIndex = rxBuffer[6];
				

				// Negative change, e.g. 3 after 5 gives -2: a count of 2 becomes 2 * 23 = 46 and
				// the start offset becomes 96 + 2 * 160 = 416. The offset steps in 160-byte units,
				// 25 per cycle as the multipliers use.
				if (indexChange < 0)
				{
					
					NumFullPackedReceived *= 25 + indexChange;
					IndexOffset += -indexChange * 160;
					
				}
				else if (indexChange == 0)
				{
					
					// Unchanged index: the count is multiplied by 25 and reading starts at byte
					// 96.
					NumFullPackedReceived *= 25;
					
				}
				else if (indexChange > 0)
				{
					
					// Positive change, e.g. 5 with a count of 2: 10 frames are read, starting at
					// 96 + 20 * 160 = 3296.
					NumFullPackedReceived *= indexChange;
					IndexOffset += (25 - indexChange) * 160;
					
				}
				
				double[] retValChA0 = new double[NumFullPackedReceived];
				double[] retValChB0 = new double[NumFullPackedReceived];
				double[] retValChC0 = new double[NumFullPackedReceived];
				double[] retValChD0 = new double[NumFullPackedReceived];
				
				// Every slot starts at mid-scale 2047.5. A channel keeps this value when the
				// chosen decoding does not fill it, as with C and D in the two-channel case.
				for (int i = 0; i < retValChA0.Length; i++)
				{
					
					retValChA0[i] = 2047.5;
					retValChB0[i] = 2047.5;
					retValChC0[i] = 2047.5;
					retValChD0[i] = 2047.5;
					
				}
				if (IsDemoMode)
				{

					// Demo replies are always read as four 16-bit little-endian words per 8-byte
					// frame, then limited to 0..4095.
					for (int j = 0; j < retValChA0.Length; j++)
					{
						retValChA0[j] = rxBuffer[8 * j + IndexOffset] + (rxBuffer[8 * j + IndexOffset + 1] << 8);
						retValChB0[j] = rxBuffer[8 * j + IndexOffset + 2] + (rxBuffer[8 * j + IndexOffset + 3] << 8);
						retValChC0[j] = rxBuffer[8 * j + IndexOffset + 4] + (rxBuffer[8 * j + IndexOffset + 5] << 8);
						retValChD0[j] = rxBuffer[8 * j + IndexOffset + 6] + (rxBuffer[8 * j + IndexOffset + 7] << 8);
						if (retValChA0[j] > 4095.0)
							retValChA0[j] = 4095.0;
						if (retValChB0[j] > 4095.0)
							retValChB0[j] = 4095.0;
						if (retValChC0[j] > 4095.0)
							retValChC0[j] = 4095.0;
						if (retValChD0[j] > 4095.0)
							retValChD0[j] = 4095.0;
						if (retValChA0[j] < 0.0)
							retValChA0[j] = 0.0;
						if (retValChB0[j] < 0.0)
							retValChB0[j] = 0.0;
						if (retValChC0[j] < 0.0)
							retValChC0[j] = 0.0;
						if (retValChD0[j] < 0.0)
							retValChD0[j] = 0.0;
					}
				}
				else
				{
					// The low nibble of byte 1 picks the channel layout: 3 means channels A and B
					// only, while 15 and every other value mean all four. Byte 3 then selects
					// 16-bit or 8-bit samples.
					switch (rxBuffer[1] & 15)
					{
							case 3:
							{
								
								// Above 2, each frame holds two 16-bit little-endian words (4
								// bytes). Otherwise there is one byte per channel (2 bytes per
								// frame).
								if (rxBuffer[3] > 2)
								{
									for (int l = 0; l < retValChA0.Length; l++)
									{
										retValChA0[l] = rxBuffer[4 * l + IndexOffset] + (rxBuffer[4 * l + 1 + IndexOffset] << 8);
										retValChB0[l] = rxBuffer[4 * l + 2 + IndexOffset] + (rxBuffer[4 * l + 3 + IndexOffset] << 8);
										if (retValChA0[l] > 4095.0)
											retValChA0[l] = 4095.0;
										if (retValChB0[l] > 4095.0)
											retValChB0[l] = 4095.0;
										if (retValChA0[l] < 0.0)
											retValChA0[l] = 0.0;
										if (retValChB0[l] < 0.0)
											retValChB0[l] = 0.0;
									}
									break;
								}
								for (int m = 0; m < retValChA0.Length; m++)
								{
									// 8-bit samples are widened to the 12-bit scale at the centre
									// of their step: byte 0 becomes 8, 127 becomes 2040 and 255
									// becomes 4088.
									retValChA0[m] = 16.0 * (rxBuffer[2 * m + IndexOffset] + 0.5);
									retValChB0[m] = 16.0 * (rxBuffer[2 * m + 1 + IndexOffset] + 0.5);
									if (retValChA0[m] > 4095.0)
										retValChA0[m] = 4095.0;
									if (retValChB0[m] > 4095.0)
										retValChB0[m] = 4095.0;
									if (retValChA0[m] < 0.0)
										retValChA0[m] = 0.0;
									if (retValChB0[m] < 0.0)
										retValChB0[m] = 0.0;
								}
								break;
							}
							case 15:
							{
								
								// For four channels the 16-bit form needs byte 3 above 3 and uses
								// 8-byte frames; the 8-bit form uses 4-byte frames.
								if (rxBuffer[3] > 3)
								{
									for (int n = 0; n < retValChA0.Length; n++)
									{
										retValChA0[n] = rxBuffer[8 * n + IndexOffset] + (rxBuffer[8 * n + IndexOffset + 1] << 8);
										retValChB0[n] = rxBuffer[8 * n + IndexOffset + 2] + (rxBuffer[8 * n + IndexOffset + 3] << 8);
										retValChC0[n] = rxBuffer[8 * n + IndexOffset + 4] + (rxBuffer[8 * n + IndexOffset + 5] << 8);
										retValChD0[n] = rxBuffer[8 * n + IndexOffset + 6] + (rxBuffer[8 * n + IndexOffset + 7] << 8);
										if (retValChA0[n] > 4095.0)
											retValChA0[n] = 4095.0;
										if (retValChB0[n] > 4095.0)
											retValChB0[n] = 4095.0;
										if (retValChC0[n] > 4095.0)
											retValChC0[n] = 4095.0;
										if (retValChD0[n] > 4095.0)
											retValChD0[n] = 4095.0;
										if (retValChA0[n] < 0.0)
											retValChA0[n] = 0.0;
										if (retValChB0[n] < 0.0)
											retValChB0[n] = 0.0;
										if (retValChC0[n] < 0.0)
											retValChC0[n] = 0.0;
										if (retValChD0[n] < 0.0)
											retValChD0[n] = 0.0;
									}
									break;
								}
								for (int num = 0; num < retValChA0.Length; num++)
								{
									retValChA0[num] = 16.0 * (rxBuffer[4 * num + IndexOffset] + 0.5);
									retValChB0[num] = 16.0 * (rxBuffer[4 * num + 1 + IndexOffset] + 0.5);
									retValChC0[num] = 16.0 * (rxBuffer[4 * num + 2 + IndexOffset] + 0.5);
									retValChD0[num] = 16.0 * (rxBuffer[4 * num + 3 + IndexOffset] + 0.5);
									if (retValChA0[num] > 4095.0)
										retValChA0[num] = 4095.0;
									if (retValChB0[num] > 4095.0)
										retValChB0[num] = 4095.0;
									if (retValChC0[num] > 4095.0)
										retValChC0[num] = 4095.0;
									if (retValChD0[num] > 4095.0)
										retValChD0[num] = 4095.0;
									if (retValChA0[num] < 0.0)
										retValChA0[num] = 0.0;
									if (retValChB0[num] < 0.0)
										retValChB0[num] = 0.0;
									if (retValChC0[num] < 0.0)
										retValChC0[num] = 0.0;
									if (retValChD0[num] < 0.0)
										retValChD0[num] = 0.0;
								}
								break;
							}
							default:
							{
								
								// Decodes the same way as case 15.
								if (rxBuffer[3] > 3)
								{
									for (int num2 = 0; num2 < retValChA0.Length; num2++)
									{
										retValChA0[num2] = rxBuffer[8 * num2 + IndexOffset] + (rxBuffer[8 * num2 + IndexOffset + 1] << 8);
										retValChB0[num2] = rxBuffer[8 * num2 + IndexOffset + 2] + (rxBuffer[8 * num2 + IndexOffset + 3] << 8);
										retValChC0[num2] = rxBuffer[8 * num2 + IndexOffset + 4] + (rxBuffer[8 * num2 + IndexOffset + 5] << 8);
										retValChD0[num2] = rxBuffer[8 * num2 + IndexOffset + 6] + (rxBuffer[8 * num2 + IndexOffset + 7] << 8);
										if (retValChA0[num2] > 4095.0)
											retValChA0[num2] = 4095.0;
										if (retValChB0[num2] > 4095.0)
											retValChB0[num2] = 4095.0;
										if (retValChC0[num2] > 4095.0)
											retValChC0[num2] = 4095.0;
										if (retValChD0[num2] > 4095.0)
											retValChD0[num2] = 4095.0;
										if (retValChA0[num2] < 0.0)
											retValChA0[num2] = 0.0;
										if (retValChB0[num2] < 0.0)
											retValChB0[num2] = 0.0;
										if (retValChC0[num2] < 0.0)
											retValChC0[num2] = 0.0;
										if (retValChD0[num2] < 0.0)
											retValChD0[num2] = 0.0;
									}
								}
								else
								{
									for (int num3 = 0; num3 < retValChA0.Length; num3++)
									{
										retValChA0[num3] = 16.0 * (rxBuffer[4 * num3 + IndexOffset] + 0.5);
										retValChB0[num3] = 16.0 * (rxBuffer[4 * num3 + 1 + IndexOffset] + 0.5);
										retValChC0[num3] = 16.0 * (rxBuffer[4 * num3 + 2 + IndexOffset] + 0.5);
										retValChD0[num3] = 16.0 * (rxBuffer[4 * num3 + 3 + IndexOffset] + 0.5);
										if (retValChA0[num3] > 4095.0)
											retValChA0[num3] = 4095.0;
										if (retValChB0[num3] > 4095.0)
											retValChB0[num3] = 4095.0;
										if (retValChC0[num3] > 4095.0)
											retValChC0[num3] = 4095.0;
										if (retValChD0[num3] > 4095.0)
											retValChD0[num3] = 4095.0;
										if (retValChA0[num3] < 0.0)
											retValChA0[num3] = 0.0;
										if (retValChB0[num3] < 0.0)
											retValChB0[num3] = 0.0;
										if (retValChC0[num3] < 0.0)
											retValChC0[num3] = 0.0;
										if (retValChD0[num3] < 0.0)
											retValChD0[num3] = 0.0;
									}
								}
								break;
							}
					}
					
				}
				
				// OffsetsY holds four entries per voltage range, one per channel, so range 1 uses
				// indices 0..3 and range 2 uses 4..7. A range below 1 gives a negative index,
				// which the catch below turns into a null result.
				double offsetA = OffsetsY[4 * (VoltageRangeA - 1)];
				double offsetB = OffsetsY[4 * (VoltageRangeB - 1) + 1];
				double offsetC = OffsetsY[4 * (VoltageRangeC - 1) + 2];
				double offsetD = OffsetsY[4 * (VoltageRangeD - 1) + 3];
				// Offsets are added only to hardware data; demo samples are used as read.
				if (!IsDemoMode)
				{
					for (int num4 = 0; num4 < retValChA0.Length; num4++)
					{
						retValChA0[num4] += offsetA;
						retValChB0[num4] += offsetB;
						retValChC0[num4] += offsetC;
						retValChD0[num4] += offsetD;
					}
				}
				// Clamped again because an offset can push a sample outside 0..4095.
				for (int num5 = 0; num5 < retValChA0.Length; num5++)
				{
					if (retValChA0[num5] > 4095.0)
						retValChA0[num5] = 4095.0;
					if (retValChB0[num5] > 4095.0)
						retValChB0[num5] = 4095.0;
					if (retValChC0[num5] > 4095.0)
						retValChC0[num5] = 4095.0;
					if (retValChD0[num5] > 4095.0)
						retValChD0[num5] = 4095.0;
					if (retValChA0[num5] < 0.0)
						retValChA0[num5] = 0.0;
					if (retValChB0[num5] < 0.0)
						retValChB0[num5] = 0.0;
					if (retValChC0[num5] < 0.0)
						retValChC0[num5] = 0.0;
					if (retValChD0[num5] < 0.0)
						retValChD0[num5] = 0.0;
				}
				double Average_Ch_RawA = Mean(retValChA0);
				double Average_Ch_RawB = Mean(retValChB0);
				double Average_Ch_RawC = Mean(retValChC0);
				double Average_Ch_RawD = Mean(retValChD0);
				int dcFlagA;
				int dcFlagB;
				int dcFlagC;
				int dcFlagD;
				// Rail flags: an average below 50 gives -1 and one above 4045 gives 1, meaning
				// within 50 counts of either end of the scale; anything else gives 0.
				if (Average_Ch_RawA < 50.0)
				{
					dcFlagA = -1;
				}
				else if (Average_Ch_RawA > 4045.0)
				{
					dcFlagA = 1;
				}
				else
				{
					dcFlagA = 0;
				}
				if (Average_Ch_RawB < 50.0)
				{
					dcFlagB = -1;
				}
				else if (Average_Ch_RawB > 4045.0)
				{
					dcFlagB = 1;
				}
				else
				{
					dcFlagB = 0;
				}
				if (Average_Ch_RawC < 50.0)
				{
					dcFlagC = -1;
				}
				else if (Average_Ch_RawC > 4045.0)
				{
					dcFlagC = 1;
				}
				else
				{
					dcFlagC = 0;
				}
				if (Average_Ch_RawD < 50.0)
				{
					dcFlagD = -1;
				}
				else if (Average_Ch_RawD > 4045.0)
				{
					dcFlagD = 1;
				}
				else
				{
					dcFlagD = 0;
				}
				// Averages strictly within 5 counts of mid-scale snap to exactly 2047.5, e.g.
				// 2044.0 becomes 2047.5 while 2042.5 is kept.
				if (Average_Ch_RawA > 2042.5 && Average_Ch_RawA < 2052.5)
				{
					Average_Ch_RawA = 2047.5;
				}
				if (Average_Ch_RawB > 2042.5 && Average_Ch_RawB < 2052.5)
				{
					Average_Ch_RawB = 2047.5;
				}
				if (Average_Ch_RawC > 2042.5 && Average_Ch_RawC < 2052.5)
				{
					Average_Ch_RawC = 2047.5;
				}
				if (Average_Ch_RawD > 2042.5 && Average_Ch_RawD < 2052.5)
				{
					Average_Ch_RawD = 2047.5;
				}
				
				// The first two reply bytes pass through unchanged; the trailing 0 and false fill
				// the packet's remaining arguments.
				return new IoManager.DataPacket(
					rxBuffer[0], rxBuffer[1], 
					retValChA0, retValChB0,
					retValChC0, retValChD0,
					Average_Ch_RawA, Average_Ch_RawB,
					Average_Ch_RawC, Average_Ch_RawD,
					dcFlagA, dcFlagB,
					dcFlagC, dcFlagD,
					0, false);
			}
			catch (IndexOutOfRangeException)
			{
				
			}
			// Reached only after an IndexOutOfRangeException, for example when the scaled frame
			// count and offset reach past the 4096-byte reply. Other exceptions propagate to the
			// caller.
			return null;
		}

		/// <summary>
		/// Sends command 5 with the same 64/4096-byte exchange and ignores the reply's content. Any
		/// failed status or short transfer throws an Exception carrying
		/// AppStrings.IoManagerUsbErrorText; unlike the reads, this method does not call IoRecover.
		/// </summary>
		private void DataTransferMultimeterCancel()
		{
			try
			{
				FT_STATUS ftStatus = FT_STATUS.FT_OK;
				uint TxPipe = 64U;
				uint RxPipe = 4096U;
				uint NumBytesWritten = 0U;
				uint NumBytesRead = 0U;
				
				byte[] txBuffer = new byte[TxPipe]; //TX pipe
				byte[] rxBuffer = new byte[RxPipe]; //RX pipe
				object theLock = new object();
				lock (theLock)
				{

					txBuffer = IoCtrlPackage.ToRequestArray();
					txBuffer[0] = 5;

					if (IsDemoMode)
					{
						NumBytesWritten = TxPipe;
						ftStatus = VS.Write(txBuffer);
					}
					else
					{

						ftStatus = FTDI.FT_Write(HandleFT, txBuffer, TxPipe, ref NumBytesWritten);
					}

				}


				if (IsDemoMode)
				{
					
					NumBytesRead = RxPipe;
					ftStatus = VS.Read(rxBuffer);
				}
				else
				{
					ftStatus = FTDI.FT_Read(HandleFT, rxBuffer, RxPipe, ref NumBytesRead);
				}
				

				
				if (ftStatus != FT_STATUS.FT_OK || NumBytesWritten != TxPipe || NumBytesRead != RxPipe)
				{
					throw new Exception(AppStrings.IoManagerUsbErrorText);
				}
			}
			catch (Exception)
			{
				
				// Rethrows unchanged, so the caller sees the original exception and stack trace.
				throw;
			}
		}

		/// <summary>
		/// Requests a distributor-ignition capture. Returns the interval trace and three channel
		/// traces, four float readings, an rpm figure and a flag from reply byte 6. After a failed
		/// transfer it returns null, having called IoRecover but without restarting the stream.
		/// </summary>
		private IoManager.DataPacket DataTransferDistributor()
		{
			try
			{
				FT_STATUS ftStatus = FT_STATUS.FT_OK;
				ushort pretrigCoefficient;
				
				pretrigCoefficient = 0;
				uint TxPipe = 64U;
				uint RxPipe = 4096U;
				uint NumBytesWritten = 0U;
				uint NumBytesRead = 0U;
				
				byte[] txBuffer = new byte[TxPipe]; //TX pipe
				byte[] rxBuffer = new byte[RxPipe]; //RX pipe
				object theLock = new object();
				lock (theLock)
				{

					txBuffer = IoCtrlPackage.ToRequestArray();
					txBuffer[0] = IoControlPackage.DISTRIBUTOR_IGNITION_REQUEST;

				// The pretrigger value is read from bytes 8..9 (little-endian) of the request just
				// built, before it is sent. It later decides whether edge frames are dropped.
				pretrigCoefficient = (ushort)(txBuffer[8] + (txBuffer[9] << 8));

					if (IsDemoMode)
					{
						NumBytesWritten = TxPipe;
						ftStatus = VS.Write(txBuffer);
					}
					else
					{

						ftStatus = FTDI.FT_Write(HandleFT, txBuffer, TxPipe, ref NumBytesWritten);
					}

				}


				if (IsDemoMode)
				{
					
					NumBytesRead = RxPipe;
					ftStatus = VS.Read(rxBuffer);
				}
				else
				{
					ftStatus = FTDI.FT_Read(HandleFT, rxBuffer, RxPipe, ref NumBytesRead);
				}
				

				
				if (ftStatus != FT_STATUS.FT_OK || NumBytesWritten != TxPipe || NumBytesRead != RxPipe)
				{
					IoRecover();
					return null;
				}
				
				int NumFullPackedReceived = rxBuffer[4] + (rxBuffer[5] << 8);
				
				if (NumFullPackedReceived < 2) { NumFullPackedReceived = 2; }
				// The count stays within 2..500, because (4096 - 96) / 8 = 500 eight-byte frames
				// fit after the 96-byte header, so the frame loop cannot read past the buffer.
				if (NumFullPackedReceived > (int)(RxPipe - 96) / 8) { NumFullPackedReceived = (int)(RxPipe - 96) / 8; }
				
				double[] retValInterval = new double[NumFullPackedReceived];
				double[] retValChA0 = new double[NumFullPackedReceived];
				double[] retValChB0 = new double[NumFullPackedReceived];
				double[] retValChC0 = new double[NumFullPackedReceived];
				
				for (int i = 0; i < retValInterval.Length; i++)
				{
					
					retValInterval[i] = 2047.5;
					retValChA0[i] = 2047.5;
					retValChB0[i] = 2047.5;
					retValChC0[i] = 2047.5;
					
				}
				
				for (int j = 0; j < retValInterval.Length; j++)
				{
					
					// Word order in each frame here is interval, B, C, then A; the wasted-spark
					// reader below stores them as interval, A, B, C.
					retValInterval[j] = rxBuffer[8 * j + 96] + (rxBuffer[8 * j + 96 + 1] << 8);
					retValChB0[j] = rxBuffer[8 * j + 96 + 2] + (rxBuffer[8 * j + 96 + 3] << 8);
					retValChC0[j] = rxBuffer[8 * j + 96 + 4] + (rxBuffer[8 * j + 96 + 5] << 8);
					retValChA0[j] = rxBuffer[8 * j + 96 + 6] + (rxBuffer[8 * j + 96 + 7] << 8);
					
					if (retValInterval[j] > 4095.0) { retValInterval[j] = 4095.0; }
					if (retValChA0[j] > 4095.0) { retValChA0[j] = 4095.0; }
					if (retValChB0[j] > 4095.0) { retValChB0[j] = 4095.0; }
					if (retValChC0[j] > 4095.0) { retValChC0[j] = 4095.0; }
					
					if (retValInterval[j] < 0.0) { retValInterval[j] = 0.0; }
					if (retValChA0[j] < 0.0) { retValChA0[j] = 0.0; }
					if (retValChB0[j] < 0.0) { retValChB0[j] = 0.0; }
					if (retValChC0[j] < 0.0) { retValChC0[j] = 0.0; }
					
				}
				
				// With a nonzero pretrigger, the first and last frames are dropped: 500 frames
				// become 498, copied from indices 1..498. The minimum count of 2 leaves empty
				// arrays.
				if (pretrigCoefficient != 0)
				{
					NumFullPackedReceived -= 2;
					
					double[] retValInterval2 = new double[NumFullPackedReceived];
					double[] retValChA2 = new double[NumFullPackedReceived];
					double[] retValChB2 = new double[NumFullPackedReceived];
					double[] retValChC2 = new double[NumFullPackedReceived];
					
					for (int i = 0; i < retValInterval2.Length; i++)
					{
						retValInterval2[i] = retValInterval[i + 1];
						retValChA2[i] = retValChA0[i + 1];
						retValChB2[i] = retValChB0[i + 1];
						retValChC2[i] = retValChC0[i + 1];
					}
					
					retValInterval = retValInterval2;
					retValChA0 = retValChA2;
					retValChB0 = retValChB2;
					retValChC0 = retValChC2;
				}
				
				// Four 32-bit floats at bytes 8, 12, 16 and 20 are read with
				// BitConverter.ToSingle, which uses the machine's byte order.
				double retValDwell = BitConverter.ToSingle(rxBuffer, 8);
				double retValVolt = BitConverter.ToSingle(rxBuffer, 12);
				double retValAmp = BitConverter.ToSingle(rxBuffer, 16);
				double retValPowerWatt = BitConverter.ToSingle(rxBuffer, 20);
				
				// Infinite or NaN readings become 0 before the range check, since NaN fails both
				// comparisons below and would otherwise pass through.
				if (double.IsInfinity(retValDwell) || double.IsNaN(retValDwell)) { retValDwell = 0.0; }
				if (double.IsInfinity(retValVolt) || double.IsNaN(retValVolt)) { retValVolt = 0.0; }
				if (double.IsInfinity(retValAmp) || double.IsNaN(retValAmp)) { retValAmp = 0.0; }
				if (double.IsInfinity(retValPowerWatt) || double.IsNaN(retValPowerWatt)) { retValPowerWatt = 0.0; }
				
				// Any reading beyond ±18.000001 is treated as invalid and replaced by 0 rather
				// than clamped.
				if (retValDwell < -18.000001 || retValDwell > 18.000001) { retValDwell = 0.0; }
				if (retValVolt < -18.000001 || retValVolt > 18.000001) { retValVolt = 0.0; }
				if (retValAmp < -18.000001 || retValAmp > 18.000001) { retValAmp = 0.0; }
				if (retValPowerWatt < -18.000001 || retValPowerWatt > 18.000001) { retValPowerWatt = 0.0; }
				
				// Only channel A's range offset is used, and it is added to all four traces.
				double offsetVolt = OffsetsY[4 * (VoltageRangeA - 1)];
				
				if (!IsDemoMode)
				{
					
					for (int k = 0; k < retValInterval.Length; k++)
					{
						
						retValInterval[k] += offsetVolt;
						retValChA0[k] += offsetVolt;
						retValChB0[k] += offsetVolt;
						retValChC0[k] += offsetVolt;
					}
				}
				for (int l = 0; l < retValInterval.Length; l++)
				{
					
					if (retValInterval[l] > 4095.0) { retValInterval[l] = 4095.0; }
					if (retValChA0[l] > 4095.0) { retValChA0[l] = 4095.0; }
					if (retValChB0[l] > 4095.0) { retValChB0[l] = 4095.0; }
					if (retValChC0[l] > 4095.0) { retValChC0[l] = 4095.0; }
					
					if (retValInterval[l] < 0.0) { retValInterval[l] = 0.0; }
					if (retValChA0[l] < 0.0) { retValChA0[l] = 0.0; }
					if (retValChB0[l] < 0.0) { retValChB0[l] = 0.0; }
					if (retValChC0[l] < 0.0) { retValChC0[l] = 0.0; }
					
				}
				
				// Bytes 24..27 form a little-endian 32-bit count. A set top bit makes it negative;
				// the division then gives a negative rpm, which is clamped to 0 below.
				int rpm = rxBuffer[24] + (rxBuffer[25] << 8) + (rxBuffer[26] << 16) + (rxBuffer[27] << 24);
				
				// A raw count of 1,000,000 gives 8.64e9 / 4,000,000 = 2160 rpm; a count of 0 maps
				// straight to 0 so there is no division by zero.
				rpm = ((rpm == 0) ? 0 : ((int)Math.Round(8.64e+09 / (4 * rpm))));
				
				if (rpm < 0) { rpm = 0; }
				if (rpm > 9999) { rpm = 9999; }
				
				// Rounds to the nearest 10 rpm. Math.Round rounds halves to even, so 2163 gives
				// 2160, 2165 gives 2160 (216.5 to 216) and 2175 gives 2180.
				rpm = 10 * (int)Math.Round(rpm / 10.0);
				
				return new IoManager.DataPacket(
					rxBuffer[0],
					rxBuffer[1],
					retValInterval,
					retValChA0,
					retValChB0,
					retValChC0,
					retValDwell, retValVolt,
					retValAmp, retValPowerWatt,
					rpm,
					rxBuffer[6] != 0);
			}
			catch (Exception)
			{
				
				throw;
			}
		}

		/// <summary>
		/// Same exchange and decoding as DataTransferDistributor, but for the DIS_1C2P request.
		/// Frame words map in order to interval, A, B and C, each array gets its own channel's
		/// offset, the rpm divisor is 2 instead of 4, and the returned flag is always false.
		/// </summary>
		private IoManager.DataPacket DataTransferDIS_WastedSpark()
		{
			try
			{
				FT_STATUS ftStatus = FT_STATUS.FT_OK;
				ushort pretrigCoefficient;
				
				pretrigCoefficient = 0;
				uint TxPipe = 64U;
				uint RxPipe = 4096U;
				uint NumBytesWritten = 0U;
				uint NumBytesRead = 0U;
				
				byte[] txBuffer = new byte[TxPipe]; //TX pipe
				byte[] rxBuffer = new byte[RxPipe]; //RX pipe
				object theLock = new object();
				lock (theLock)
				{

					txBuffer = IoCtrlPackage.ToRequestArray();
					txBuffer[0] = IoControlPackage.DIS_1C2P_IGNITION_REQUEST;

				pretrigCoefficient = (ushort)(txBuffer[8] + (txBuffer[9] << 8));

					if (IsDemoMode)
					{
						NumBytesWritten = TxPipe;
						ftStatus = VS.Write(txBuffer);
					}
					else
					{

						ftStatus = FTDI.FT_Write(HandleFT, txBuffer, TxPipe, ref NumBytesWritten);
					}

				}


				if (IsDemoMode)
				{
					
					NumBytesRead = RxPipe;
					ftStatus = VS.Read(rxBuffer);
				}
				else
				{
					ftStatus = FTDI.FT_Read(HandleFT, rxBuffer, RxPipe, ref NumBytesRead);
				}
				

				
				if (ftStatus != FT_STATUS.FT_OK || NumBytesWritten != TxPipe || NumBytesRead != RxPipe)
				{
					IoRecover();
					return null;
				}
				
				int NumFullPackedReceived = rxBuffer[4] + (rxBuffer[5] << 8);
				
				if (NumFullPackedReceived < 2) { NumFullPackedReceived = 2; }
				if (NumFullPackedReceived > (int)(RxPipe - 96) / 8) { NumFullPackedReceived = (int)(RxPipe - 96) / 8; }
				
				double[] retValInterval = new double[NumFullPackedReceived];
				double[] retValChA0 = new double[NumFullPackedReceived];
				double[] retValChB0 = new double[NumFullPackedReceived];
				double[] retValChC0 = new double[NumFullPackedReceived];
				
				for (int i = 0; i < retValInterval.Length; i++)
				{
					
					retValInterval[i] = 2047.5;
					retValChA0[i] = 2047.5;
					retValChB0[i] = 2047.5;
					retValChC0[i] = 2047.5;
					
				}
				
				for (int j = 0; j < retValInterval.Length; j++)
				{
					
					// Unlike the distributor reader, the words are stored in frame order.
					retValInterval[j] = rxBuffer[8 * j + 96] + (rxBuffer[8 * j + 96 + 1] << 8);
					retValChA0[j] = rxBuffer[8 * j + 96 + 2] + (rxBuffer[8 * j + 96 + 3] << 8);
					retValChB0[j] = rxBuffer[8 * j + 96 + 4] + (rxBuffer[8 * j + 96 + 5] << 8);
					retValChC0[j] = rxBuffer[8 * j + 96 + 6] + (rxBuffer[8 * j + 96 + 7] << 8);
					
					if (retValInterval[j] > 4095.0) { retValInterval[j] = 4095.0; }
					if (retValChA0[j] > 4095.0) { retValChA0[j] = 4095.0; }
					if (retValChB0[j] > 4095.0) { retValChB0[j] = 4095.0; }
					if (retValChC0[j] > 4095.0) { retValChC0[j] = 4095.0; }
					
					if (retValInterval[j] < 0.0) { retValInterval[j] = 0.0; }
					if (retValChA0[j] < 0.0) { retValChA0[j] = 0.0; }
					if (retValChB0[j] < 0.0) { retValChB0[j] = 0.0; }
					if (retValChC0[j] < 0.0) { retValChC0[j] = 0.0; }
					
				}
				
				// Same edge-frame drop as the distributor reader: a nonzero pretrigger removes the
				// first and last frames.
				if (pretrigCoefficient != 0)
				{
					NumFullPackedReceived -= 2;
					
					double[] retValInterval2 = new double[NumFullPackedReceived];
					double[] retValChA2 = new double[NumFullPackedReceived];
					double[] retValChB2 = new double[NumFullPackedReceived];
					double[] retValChC2 = new double[NumFullPackedReceived];
					
					for (int i = 0; i < retValInterval2.Length; i++)
					{
						retValInterval2[i] = retValInterval[i + 1];
						retValChA2[i] = retValChA0[i + 1];
						retValChB2[i] = retValChB0[i + 1];
						retValChC2[i] = retValChC0[i + 1];
					}
					
					retValInterval = retValInterval2;
					retValChA0 = retValChA2;
					retValChB0 = retValChB2;
					retValChC0 = retValChC2;
				}
				
				double retValDwell = BitConverter.ToSingle(rxBuffer, 8);
				double retValVoltPlus = BitConverter.ToSingle(rxBuffer, 12);
				double retValVoltMinus = BitConverter.ToSingle(rxBuffer, 16);
				double retValPowerWatt = BitConverter.ToSingle(rxBuffer, 20);
				
				if (double.IsInfinity(retValDwell) || double.IsNaN(retValDwell)) { retValDwell = 0.0; }
				if (double.IsInfinity(retValVoltPlus) || double.IsNaN(retValVoltPlus)) { retValVoltPlus = 0.0; }
				if (double.IsInfinity(retValVoltMinus) || double.IsNaN(retValVoltMinus)) { retValVoltMinus = 0.0; }
				if (double.IsInfinity(retValPowerWatt) || double.IsNaN(retValPowerWatt)) { retValPowerWatt = 0.0; }
				
				if (retValDwell < -18.000001 || retValDwell > 18.000001) { retValDwell = 0.0; }
				if (retValVoltPlus < -18.000001 || retValVoltPlus > 18.000001) { retValVoltPlus = 0.0; }
				if (retValVoltMinus < -18.000001 || retValVoltMinus > 18.000001) { retValVoltMinus = 0.0; }
				if (retValPowerWatt < -18.000001 || retValPowerWatt > 18.000001) { retValPowerWatt = 0.0; }
				
				// The offsets shift by one array: channel A's offset goes to the interval trace,
				// B's to retValChA0, C's to retValChB0 and D's to retValChC0.
				double offsetA = OffsetsY[4 * (VoltageRangeA - 1)];
				double offsetB = OffsetsY[4 * (VoltageRangeB - 1) + 1];
				double offsetC = OffsetsY[4 * (VoltageRangeC - 1) + 2];
				double offsetD = OffsetsY[4 * (VoltageRangeD - 1) + 3];
				
				if (!IsDemoMode)
				{
					
					for (int k = 0; k < retValInterval.Length; k++)
					{
						
						retValInterval[k] += offsetA;
						retValChA0[k] += offsetB;
						retValChB0[k] += offsetC;
						retValChC0[k] += offsetD;
					}
				}
				for (int l = 0; l < retValInterval.Length; l++)
				{
					
					if (retValInterval[l] > 4095.0) { retValInterval[l] = 4095.0; }
					if (retValChA0[l] > 4095.0) { retValChA0[l] = 4095.0; }
					if (retValChB0[l] > 4095.0) { retValChB0[l] = 4095.0; }
					if (retValChC0[l] > 4095.0) { retValChC0[l] = 4095.0; }
					
					if (retValInterval[l] < 0.0) { retValInterval[l] = 0.0; }
					if (retValChA0[l] < 0.0) { retValChA0[l] = 0.0; }
					if (retValChB0[l] < 0.0) { retValChB0[l] = 0.0; }
					if (retValChC0[l] < 0.0) { retValChC0[l] = 0.0; }
					
				}
				
				int rpm = rxBuffer[24] + (rxBuffer[25] << 8) + (rxBuffer[26] << 16) + (rxBuffer[27] << 24);
				
				// The same raw count of 1,000,000 gives 8.64e9 / 2,000,000 = 4320 rpm here, twice
				// the distributor figure.
				rpm = ((rpm == 0) ? 0 : ((int)Math.Round(8.64e+09 / (2 * rpm))));
				
				if (rpm < 0) { rpm = 0; }
				if (rpm > 9999) { rpm = 9999; }
				
				rpm = 10 * (int)Math.Round(rpm / 10.0);
				
				return new IoManager.DataPacket(
					rxBuffer[0],
					rxBuffer[1],
					retValInterval,
					retValChA0,
					retValChB0,
					retValChC0,
					retValDwell,
					retValVoltPlus,
					retValVoltMinus,
					retValPowerWatt,
					rpm,
					false);
			}
			catch (Exception)
			{
				
				// Rethrows unchanged, so the caller sees the original exception.
				throw;
			}
		}
	}
	#pragma warning restore 414, 3021
}
