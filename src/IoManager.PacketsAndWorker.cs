/*
 * Builds the 64-byte request for a USB measuring device, parses its 4096-byte replies and runs the
 * exchange loop on a BackgroundWorker. IoControlPackage keeps the settings and produces the
 * request. The coil-on-plug and calibration transfers take that request, set their own command
 * byte, write it through the FTDI driver (or VS for coil-on-plug in demo mode) and read the reply.
 * backWorker_DoWork opens the port and picks a loop by working and synchro mode. It passes each
 * packet to ReportProgress, then waits on waitHandle until backWorker_ProgressChanged has raised
 * the data event and set it. Calibration replies refill the shared OffsetsY table that sample
 * parsing adds in.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;

namespace IXVOTIX
{
	/// <summary>
	/// Данные, переданные архитектурой к приложению
	/// </summary>
	public class IoDataReceivedEventArgs : EventArgs
	{
		/// <summary>
		/// Set by backWorker_ProgressChanged: true when the packet's second reply byte equals the
		/// ChannelMode of the current request package.
		/// </summary>
		public readonly bool IsValid;
                
		/// <summary>
		/// Sample arrays for the four channels, stored by reference as passed in. In the
		/// coil-on-plug path each value lies in 0..4095 and all four arrays have the same length.
		/// </summary>
		public readonly double[] DataA;
        public readonly double[] DataB;
        public readonly double[] DataC;
        public readonly double[] DataD;
                
		/// <summary>
		/// Per-channel offsets read as floats from the reply. The coil-on-plug path replaces NaN,
		/// infinity or anything outside ±18.000001 with 0.
		/// </summary>
		public readonly double OffsetA;
		public readonly double OffsetB;
        public readonly double OffsetC;
        public readonly double OffsetD;
                
		/// <summary>
		/// Per-channel counts that stay 0 unless the packet was built with the constructor that
		/// takes them.
		/// </summary>
		public readonly int OorA;
		public readonly int OorB;
        public readonly int OorC;
        public readonly int OorD;
                
		/// <summary>
		/// Rounded to tens and held in 0..9999 by the coil-on-plug path; 0 when the packet carries
		/// none.
		/// </summary>
		public readonly int RPM;
		/// <summary>
		/// Always false in packets from the coil-on-plug path.
		/// </summary>
		public readonly bool IsRearranged;

		public IoDataReceivedEventArgs(
			bool isValid, double[] dataA, double[] dataB, double[] dataC, double[] dataD,
            double offsetA, double offsetB, double offsetC, double offsetD, int oorA, int oorB, int oorC, int oorD, int rpm, bool isRearranged)
		{
			IsValid = isValid;

			DataA = dataA;
			DataB = dataB;
            DataC = dataC;
            DataD = dataD;

			OffsetA = offsetA;
            OffsetB = offsetB;
            OffsetC = offsetC;
            OffsetD = offsetD;

			OorA = oorA;
			OorB = oorB;
            OorC = oorC;
            OorD = oorD;

			RPM = rpm;

			IsRearranged = isRearranged;
		}
	}

	/// <summary>
	/// Данные, переданные архитектурой к приложению, когда процесс обмена прекратился
	/// </summary>
	public class IoCancelledEventArgs : EventArgs
	{
		/// <summary>
		/// Carries RunWorkerCompletedEventArgs.Cancelled and Error unchanged, so a stop requested
		/// through cancellation and a stop caused by an exception in the exchange can be told
		/// apart.
		/// </summary>
		public readonly bool Cancelled;
		public readonly Exception Error;

		public IoCancelledEventArgs(bool cancelled, Exception error)
		{
			Cancelled = cancelled;
			Error = error;
		}
	}

	/// <summary>
	/// Данные, переданные архитектурой к приложению, когда метод CheckDeviceStatus успешно завершился
	/// </summary>
	public class DeviceCheckedEventArgs : EventArgs
	{
		/// <summary>
		/// Taken by unboxing the check worker's progress state, so it is whatever
		/// CheckDeviceStatusInBackground returned.
		/// </summary>
		public readonly ulong DeviceNumber;

		public DeviceCheckedEventArgs(ulong deviceNumber)
		{
			DeviceNumber = deviceNumber;
		}
	}

	/// <summary>
	/// Класс, исполняющий обмен с устройством
	/// </summary>
	public partial class IoManager
	{
		/// <summary>
		/// Holds the exchange settings and turns them into the request array. Several properties
		/// are latched: the setter stores the value and marks it new, and the private getter
		/// returns it once, then 0 until it is set again or ResetValues runs. ToRequestArray reads
		/// through these getters, so each call consumes the latches: a changed value goes out in
		/// one request only, and later requests carry 0 in its slot.
		/// </summary>
		private class IoControlPackage
		{
			/// <summary>
			/// Command codes for request byte 0. ToRequestArray writes NORMAL_REQUEST there, and
			/// the transfer methods here overwrite it with their own code.
			/// </summary>
			public const byte NORMAL_REQUEST = 0;
			public const byte FREE_REQUEST = 1;
			public const byte SINGLE_REQUEST = 2;

			public const byte STREAM_START_REQUEST = 3;
			public const byte STREAM_READ_REQUEST = 4;
			public const byte STREAM_CANCEL_REQUEST = 5;

			public const byte POLL_REQUEST = 6;

			public const byte READ_SINGLE_REQUEST = 7;
			public const byte CANCEL_REQUEST = 8;

			public const byte SPARKSCOPE_NORMAL_REQUEST = 9;
			public const byte SPARKSCOPE_SINGLE_REQUEST = 10;

			public const byte DISTRIBUTOR_IGNITION_REQUEST = 11;
			public const byte DIS_1C2P_IGNITION_REQUEST = 12;
			public const byte DIS_1C1P_IGNITION_REQUEST = 13;

			public const byte DO_CALIBRATION_REQUEST = 14;
			public const byte READ_CALIBRATION_REQUEST = 15;
			public const byte RESET_CALIBRATION_REQUEST = 16;

			public const byte DEVICE_NUMBER_REQUEST = 17;

			public const byte AUTHENTICATION_REQUEST = 255;

			/// <summary>
			/// Read straight from the field by ToRequestArray, so it goes out in every request
			/// rather than being latched.
			/// </summary>
			private byte channelMode;

			private byte voltageRangeA;
            private byte voltageRangeB;
            private byte voltageRangeC;
            private byte voltageRangeD;

			private byte timeRange;
			private byte timeRangeStream;

			private ushort pretrigCoefficient;

			private byte couplingA;
            private byte couplingB;
            private byte couplingC;
            private byte couplingD;

			private byte synchroChannel;

			private ushort synchroLevelA;
            private byte synchroLevelB;
            private byte synchroLevelC;
            private byte synchroLevelD;

			private byte synchroEdgeA;
            private byte synchroEdgeB;
            private byte synchroEdgeC;
            private byte synchroEdgeD;

			private byte synchroHoldoff;
			private byte synchroWait;
			private int synchroDelay;

			private byte cylinderCount;

			/// <summary>
			/// Latch flags: true means the matching value has not been read since it was set or
			/// since ResetValues.
			/// </summary>
			private bool isVoltageRangeNewA;
            private bool isVoltageRangeNewB;
            private bool isVoltageRangeNewC;
            private bool isVoltageRangeNewD;

			private bool isSynchroChannelNew;

			private bool isSynchroLevelNewA;
            private bool isSynchroLevelNewB;
            private bool isSynchroLevelNewC;
            private bool isSynchroLevelNewD;

			private bool isSynchroEdgeNewA;
            private bool isSynchroEdgeNewB;
            private bool isSynchroEdgeNewC;
            private bool isSynchroEdgeNewD;

			public byte ChannelMode
			{
				get { return channelMode; }
				set { channelMode = value; }
			}

			/// <summary>
			/// Latched: setting 2 makes the next ToRequestArray put 2 in byte 2 and the one after
			/// put 0, unless the value is set again in between. VoltageRangeB to D work the same
			/// way for bytes 3 to 5.
			/// </summary>
			public byte VoltageRangeA
			{
				private get
				{
					if (isVoltageRangeNewA)
					{
						isVoltageRangeNewA = false;
						return voltageRangeA;
					}
					return 0;
				}
				set
				{
					voltageRangeA = value;
					isVoltageRangeNewA = true;
				}
			}

            public byte VoltageRangeB
            {
                private get
                {
                    if (isVoltageRangeNewB)
                    {
                        isVoltageRangeNewB = false;
                        return voltageRangeB;
                    }
                    return 0;
                }
                set
                {
                    voltageRangeB = value;
                    isVoltageRangeNewB = true;
                }
            }

            public byte VoltageRangeC
            {
                private get
                {
                    if (isVoltageRangeNewC)
                    {
                        isVoltageRangeNewC = false;
                        return voltageRangeC;
                    }
                    return 0;
                }
                set
                {
                    voltageRangeC = value;
                    isVoltageRangeNewC = true;
                }
            }

            public byte VoltageRangeD
            {
                private get
                {
                    if (isVoltageRangeNewD)
                    {
                        isVoltageRangeNewD = false;
                        return voltageRangeD;
                    }
                    return 0;
                }
                set
                {
                    voltageRangeD = value;
                    isVoltageRangeNewD = true;
                }
            }

			/// <summary>
			/// Plain value, sent unchanged in every request, like the other non-latched settings
			/// below.
			/// </summary>
			public byte TimeRange
			{
				private get { return timeRange; }
				set { timeRange = value; }
			}

			public byte TimeRangeStream
			{
				private get { return timeRangeStream; }
				set { timeRangeStream = value; }
			}

			public ushort PretrigCoefficient
			{
				private get { return pretrigCoefficient; }
				set { pretrigCoefficient = value; }
			}

			public byte CouplingA
			{
				private get { return couplingA; }
				set { couplingA = value; }
			}

            public byte CouplingB
            {
                private get { return couplingB; }
                set { couplingB = value; }
            }

            public byte CouplingC
            {
                private get { return couplingC; }
                set { couplingC = value; }
            }

            public byte CouplingD
            {
                private get { return couplingD; }
                set { couplingD = value; }
            }

			/// <summary>
			/// Latched like the voltage ranges; sent in byte 14.
			/// </summary>
			public byte SynchroChannel
			{
				private get
				{
					if (isSynchroChannelNew)
					{
						isSynchroChannelNew = false;
						return synchroChannel;
					}
					return 0;
				}
				set
				{
					synchroChannel = value;
					isSynchroChannelNew = true;
				}
			}

			/// <summary>
			/// Latched and 16 bits wide. ToRequestArray reads it into a local once so that both its
			/// bytes come from the same read, because a second read would return 0.
			/// </summary>
			public ushort SynchroLevelA
			{
				private get
				{
					if (isSynchroLevelNewA)
					{
						isSynchroLevelNewA = false;
						return synchroLevelA;
					}
					return 0;
				}
				set
				{
					synchroLevelA = value;
					isSynchroLevelNewA = true;
				}
			}

            /// <summary>
            /// Only one byte wide, unlike SynchroLevelA. The constructor never sets it, so it stays
            /// 0 until assigned; the same holds for SynchroLevelC and SynchroLevelD.
            /// </summary>
            public byte SynchroLevelB
            {
                private get
                {
                    if (isSynchroLevelNewB)
                    {
                        isSynchroLevelNewB = false;
                        return synchroLevelB;
                    }
                    return 0;
                }
                set
                {
                    synchroLevelB = value;
                    isSynchroLevelNewB = true;
                }
            }

            public byte SynchroLevelC
            {
                private get
                {
                    if (isSynchroLevelNewC)
                    {
                        isSynchroLevelNewC = false;
                        return synchroLevelC;
                    }
                    return 0;
                }
                set
                {
                    synchroLevelC = value;
                    isSynchroLevelNewC = true;
                }
            }

            public byte SynchroLevelD
            {
                private get
                {
                    if (isSynchroLevelNewD)
                    {
                        isSynchroLevelNewD = false;
                        return synchroLevelD;
                    }
                    return 0;
                }
                set
                {
                    synchroLevelD = value;
                    isSynchroLevelNewD = true;
                }
            }

			/// <summary>
			/// Latched per channel like the levels. Only SynchroEdgeA gets a default in the
			/// constructor, so edges B to D stay 0 until assigned.
			/// </summary>
			public byte SynchroEdgeA
			{
				private get
				{
					if (isSynchroEdgeNewA)
					{
						isSynchroEdgeNewA = false;
						return synchroEdgeA;
					}
					return 0;
				}
				set
				{
					synchroEdgeA = value;
					isSynchroEdgeNewA = true;
				}
			}

            public byte SynchroEdgeB
            {
                private get
                {
                    if (isSynchroEdgeNewB)
                    {
                        isSynchroEdgeNewB = false;
                        return synchroEdgeB;
                    }
                    return 0;
                }
                set
                {
                    synchroEdgeB = value;
                    isSynchroEdgeNewB = true;
                }
            }

            public byte SynchroEdgeC
            {
                private get
                {
                    if (isSynchroEdgeNewC)
                    {
                        isSynchroEdgeNewC = false;
                        return synchroEdgeC;
                    }
                    return 0;
                }
                set
                {
                    synchroEdgeC = value;
                    isSynchroEdgeNewC = true;
                }
            }

            public byte SynchroEdgeD
            {
                private get
                {
                    if (isSynchroEdgeNewD)
                    {
                        isSynchroEdgeNewD = false;
                        return synchroEdgeD;
                    }
                    return 0;
                }
                set
                {
                    synchroEdgeD = value;
                    isSynchroEdgeNewD = true;
                }
            }

			public byte SynchroHoldoff
			{
				private get { return synchroHoldoff; }
				set { synchroHoldoff = value; }
			}

			public byte SynchroWait
			{
				private get { return synchroWait; }
				set { synchroWait = value; }
			}

			/// <summary>
			/// Full 32-bit value, sent lowest byte first in bytes 26 to 29.
			/// </summary>
			public int SynchroDelay
			{
				private get { return synchroDelay; }
				set { synchroDelay = value; }
			}

			/// <summary>
			/// Has a public getter, unlike most settings; sent in byte 30 of every request.
			/// </summary>
			public byte CylinderCount
			{
				get { return cylinderCount; }
				set { cylinderCount = value; }
			}

			/// <summary>
			/// Defaults go through the setters, so every latched value set here is marked new and
			/// goes out in the first request.
			/// </summary>
			public IoControlPackage()
			{
				ChannelMode = 3;

				VoltageRangeA = 1;
                VoltageRangeB = 1;
                VoltageRangeC = 1;
                VoltageRangeD = 1;

				TimeRange = 13;
				TimeRangeStream = 9;

				PretrigCoefficient = 0;

				CouplingA = 1;
                CouplingB = 1;
                CouplingC = 1;
                CouplingD = 1;
                
				SynchroChannel = 1;

				SynchroLevelA = 2129;
                SynchroEdgeA = 1;

				SynchroHoldoff = 0;
				SynchroWait = 0;
				SynchroDelay = 0;

				CylinderCount = 4;
			}

			/// <summary>
			/// Marks every latched value new again without changing it, so the next request resends
			/// all stored values. backWorker_DoWork calls it at the start of each run so the first
			/// command carries the full setup.
			/// </summary>
			public void ResetValues()
			{
				isVoltageRangeNewA = true;
                isVoltageRangeNewB = true;
                isVoltageRangeNewC = true;
                isVoltageRangeNewD = true;

				isSynchroChannelNew = true;

				isSynchroLevelNewA = true;
                isSynchroLevelNewB = true;
                isSynchroLevelNewC = true;
                isSynchroLevelNewD = true;

				isSynchroEdgeNewA = true;
                isSynchroEdgeNewB = true;
                isSynchroEdgeNewC = true;
                isSynchroEdgeNewD = true;
			}

			/// <summary>
			/// Has side effects: each latched getter it reads is cleared, so two calls in a row
			/// give different arrays.
			/// </summary>
			public byte[] ToRequestArray()
			{
				// Fixed 64-byte request. Bytes 31 to 63 are never written and stay 0.
				byte[] requestArray = new byte[64];

				// Each multi-byte value is read once before it is split into bytes.
				ushort synchroLevelA = SynchroLevelA;
				ushort pretrigCoefficient = PretrigCoefficient;

				int synchroDelay = SynchroDelay;

				requestArray[0] = NORMAL_REQUEST; // OUT endpoint, mode

				requestArray[1] = channelMode; // {voltages A, V, S, O}

				requestArray[2] = VoltageRangeA; // amplifier coefficients A, V, S, O
                requestArray[3] = VoltageRangeB; // amplifier coefficients A, V, S, O
                requestArray[4] = VoltageRangeC; // amplifier coefficients A, V, S, O
                requestArray[5] = VoltageRangeD; // amplifier coefficients A, V, S, O

				requestArray[6] = TimeRange; // time range code (in refresh and single modes)
				requestArray[7] = TimeRangeStream; // time range code (in stream mode)
				// Little-endian: low byte first, then high byte.
				requestArray[8] = (byte)pretrigCoefficient; // pretrigger ratio (in overall range, 'x3FF')
				requestArray[9] = (byte)(pretrigCoefficient >> 8);

				requestArray[10] = CouplingA; //couplingA_DC = 0x00, couplingA_low = 0x55, couplingA_high = 0xAA, couplingA_lowHigh = 0xFF;
                requestArray[11] = CouplingB; //couplingA_DC = 0x00, couplingA_low = 0x55, couplingA_high = 0xAA, couplingA_lowHigh = 0xFF;
                requestArray[12] = CouplingC; //couplingA_DC = 0x00, couplingA_low = 0x55, couplingA_high = 0xAA, couplingA_lowHigh = 0xFF;
                requestArray[13] = CouplingD; //couplingA_DC = 0x00, couplingA_low = 0x55, couplingA_high = 0xAA, couplingA_lowHigh = 0xFF;

				requestArray[14] = SynchroChannel;
				// With the default 2129 (0x0851), byte 15 gets 0x51 and byte 16 gets 0x08.
				requestArray[15] = (byte)synchroLevelA; // 'x3FF'
				requestArray[16] = (byte)(synchroLevelA >> 8);
                requestArray[17] = SynchroLevelB; // 'x3FF'
                requestArray[18] = SynchroLevelC; // 'x3FF'
                requestArray[19] = SynchroLevelD; // 'x3FF'
				requestArray[20] = SynchroEdgeA;
                requestArray[21] = SynchroEdgeB;
                requestArray[22] = SynchroEdgeC;
                requestArray[23] = SynchroEdgeD;

				requestArray[24] = SynchroHoldoff;
				requestArray[25] = SynchroWait;

				// Four bytes, lowest first. For example, 70000 (0x00011170) becomes 0x70, 0x11,
				// 0x01, 0x00.
				requestArray[26] = (byte)synchroDelay;
				requestArray[27] = (byte)(synchroDelay >> 8);
				requestArray[28] = (byte)(synchroDelay >> 16);
				requestArray[29] = (byte)(synchroDelay >> 24);

				requestArray[30] = CylinderCount;

				return requestArray;
			}
		}

		/// <summary>
		/// One parsed reply: check bytes taken from reply bytes 0 and 1, four sample arrays and
		/// four offsets. The three constructors differ in which optional values they take, and any
		/// value not passed stays 0 or false.
		/// </summary>
		private class DataPacket
		{
			public readonly byte CheckByte0;
			public readonly byte CheckByte1;

			public readonly double[] DataA;
            public readonly double[] DataB;
            public readonly double[] DataC;
            public readonly double[] DataD;

			public readonly double OffsetA;
            public readonly double OffsetB;
            public readonly double OffsetC;
            public readonly double OffsetD;

			public readonly int OorA;
            public readonly int OorB;
            public readonly int OorC;
            public readonly int OorD;

			public readonly int RPM;
			public readonly bool IsRearranged;

			public DataPacket(byte checkByte0, byte checkByte1, double[] dataA, double[] dataB, double[] dataC, double[] dataD, double offsetA, double offsetB, double offsetC, double offsetD)
			{
				CheckByte0 = checkByte0;
				CheckByte1 = checkByte1;

				DataA = dataA;
				DataB = dataB;
                DataC = dataC;
                DataD = dataD;

				OffsetA = offsetA;
                OffsetB = offsetB;
                OffsetC = offsetC;
                OffsetD = offsetD;

				OorA = 0;
				OorB = 0;
                OorC = 0;
                OorD = 0;

				RPM = 0;
				IsRearranged = false;
			}

			/// <summary>
			/// Метод для создания пакета, в котором есть данные об RPM
			/// </summary>
			public DataPacket(byte checkByte0, byte checkByte1, double[] dataA, double[] dataB, double[] dataC, double[] dataD, double offsetA, double offsetB, double offsetC, double offsetD, int rpm, bool isRearranged)
			{
				CheckByte0 = checkByte0;
				CheckByte1 = checkByte1;

				DataA = dataA;
				DataB = dataB;
                DataC = dataC;
                DataD = dataD;

				OffsetA = offsetA;
                OffsetB = offsetB;
                OffsetC = offsetC;
                OffsetD = offsetD;

				OorA = 0;
				OorB = 0;
                OorC = 0;
                OorD = 0;

				RPM = rpm;

				IsRearranged = isRearranged;
			}

			/// <summary>
			/// Метод для создания пакета, в котором есть данные об RPM и OOR
			/// </summary>
			public DataPacket(byte checkByte0, byte checkByte1, double[] dataA, double[] dataB, double[] dataC, double[] dataD, double offsetA, double offsetB, double offsetC, double offsetD, int oorA, int oorB, int oorC, int oorD, int rpm, bool isRearranged)
			{
				CheckByte0 = checkByte0;
				CheckByte1 = checkByte1;

				DataA = dataA;
				DataB = dataB;
                DataC = dataC;
                DataD = dataD;

				OffsetA = offsetA;
                OffsetB = offsetB;
                OffsetC = offsetC;
                OffsetD = offsetD;

				OorA = oorA;
				OorB = oorB;
                OorC = oorC;
                OorD = oorD;

				RPM = rpm;

				IsRearranged = isRearranged;
			}
		}

        /// <summary>
        /// Метод, осуществляющий низкоуровневую передачу данных (обмен с устройством) в режиме 
        /// диагностики невоспламенившихся свечей 1-го типа
        /// </summary>
        private DataPacket DataTransferDI_CoilOnPlug()
        {
            // Sends the current request with the coil-on-plug command, reads a 4096-byte reply and
            // builds a packet with samples, offsets and RPM. It returns null after IoRecover when
            // the exchange fails; backWorker_ProgressChanged skips a null state but still sets
            // waitHandle, so the worker loop goes on. Exceptions pass through the catch unchanged
            // to backWorker_DoWork.
            try
            {
                FT_STATUS rtn = FT_STATUS.FT_OK;
                ushort pretrigCoefficient;
                // A request is 64 bytes and every reply must be exactly 4096 bytes; a shorter read
                // counts as a failure.
                uint numBytesToSendReceive = 64;
                uint numBytesRequestedToRead = 0x1000; // 4096
                uint numBytesWrittenOrRead = 0;
                uint BytesReturned = 0;
                byte[] request = new byte[numBytesToSendReceive]; // by default 64 bytes
                byte[] respond = new byte[numBytesRequestedToRead];

                lock (new object())
                {
                    // Fill request array by library-buffer data
                    request = IoCtrlPackage.ToRequestArray();

                    // Set command
                    request[0] = IoControlPackage.DIS_1C1P_IGNITION_REQUEST;

                    // Read back from the built request, since the package's getter was already
                    // used by ToRequestArray. A non-zero value turns on the trimming further down.
                    pretrigCoefficient = (ushort)(request[8] + (request[9] << 8));

                    if (IsDemoMode)
                    {
                        // Pre-set to the expected count, so in demo mode the length check below
                        // depends only on the status returned by VS.
                        numBytesWrittenOrRead = numBytesToSendReceive;
                        rtn = VS.Write(request); // no ack needed
                    }
                    else
                        rtn = FTDI.FT_Write(HandleFT, request, numBytesToSendReceive, ref numBytesWrittenOrRead);
                }
                if (IsDemoMode)
                {
                    // As with the write, only the status from VS.Read decides success in demo
                    // mode.
                    BytesReturned = numBytesRequestedToRead;
                    rtn = VS.Read(respond);
                }
                else
                    rtn = FTDI.FT_Read(HandleFT, respond, numBytesRequestedToRead, ref BytesReturned);
                // Fails on a bad status, a short write or a short read.
                if ((rtn != FT_STATUS.FT_OK) || numBytesWrittenOrRead != numBytesToSendReceive || BytesReturned != numBytesRequestedToRead)
                {
                    IoRecover();
                    return null; // for abort
                }
                // Parse respond
                int packetAch;
                int packetAch0;
                double[] dataChannel0;
                double[] dataChannel1;
                double[] dataChannel2;
                double[] dataChannel3;
                // The sample count comes from reply bytes 4 and 5, little-endian, and is clamped
                // to 2..500: a count of 0 or 1 becomes 2, and 1200 becomes 500. The counter is
                // then reset to 0 for the fill.
                for (packetAch = respond[4] + (respond[5] << 8), packetAch0 = (packetAch < 2 ? 2 : Math.Min(packetAch, (int)(numBytesRequestedToRead - 96) / 8)),
                    dataChannel0 = new double[packetAch0], dataChannel1 = new double[packetAch0],
                    dataChannel2 = new double[packetAch0], dataChannel3 = new double[packetAch0],
                    packetAch = 0; packetAch < dataChannel0.Length; packetAch++)
                {
                    dataChannel0[packetAch] = 2047.5;
                    dataChannel1[packetAch] = 2047.5;
                    dataChannel2[packetAch] = 2047.5;
                    dataChannel3[packetAch] = 2047.5;
                }

                for (packetAch = 0; packetAch < dataChannel0.Length; packetAch++)
                {
                   // Samples start at byte 96 and are interleaved as four 16-bit little-endian
                   // words per time step, 8 bytes each. Step i of channel 0 is at 96+8i, so the
                   // 4096 bytes read hold at most the 500 samples the count is capped at.
                   dataChannel0[packetAch] = respond[8 * packetAch + 96] + (respond[8 * packetAch + 97] << 8);
                   dataChannel1[packetAch] = respond[8 * packetAch + 98] + (respond[8 * packetAch + 99] << 8);
                   dataChannel2[packetAch] = respond[8 * packetAch + 100] + (respond[8 * packetAch + 101] << 8);
                   dataChannel3[packetAch] = respond[8 * packetAch + 102] + (respond[8 * packetAch + 103] << 8);

                   // Clamp each raw word to the 12-bit range 0..4095.
                   if (dataChannel0[packetAch] > (0xFFF))
                         dataChannel0[packetAch] = 0xFFF;
                   if (dataChannel1[packetAch] > (0xFFF))
                         dataChannel1[packetAch] = 0xFFF;
                   if (dataChannel2[packetAch] > (0xFFF))
                         dataChannel2[packetAch] = 0xFFF;
                   if (dataChannel3[packetAch] > (0xFFF))
                         dataChannel3[packetAch] = 0xFFF;

                   if (dataChannel0[packetAch] < 0)
                         dataChannel0[packetAch] = 0;
                   if (dataChannel1[packetAch] < 0)
                         dataChannel1[packetAch] = 0;
                   if (dataChannel2[packetAch] < 0)
                         dataChannel2[packetAch] = 0;
                   if (dataChannel3[packetAch] < 0)
                         dataChannel3[packetAch] = 0;
                }

                // With a non-zero pretrigger the first and last samples are dropped. After the
                // loop packetAch equals the length, say 500, so the trimmed arrays hold 498 values
                // taken from indices 1 to 498.
                if (pretrigCoefficient != 0)
                {
                    packetAch -= 2;
                    double[] dataChannel0Trim;
                    double[] dataChannel1Trim;
                    double[] dataChannel2Trim;
                    double[] dataChannel3Trim;
                    for (dataChannel0Trim = new double[packetAch],
                         dataChannel1Trim = new double[packetAch],
                         dataChannel2Trim = new double[packetAch],
                         dataChannel3Trim = new double[packetAch],
                         packetAch0 = 0; packetAch0 < dataChannel0Trim.Length; packetAch0++)
                    {
                        dataChannel0Trim[packetAch0] = dataChannel0[packetAch0 + 1];
                        dataChannel1Trim[packetAch0] = dataChannel1[packetAch0 + 1];
                        dataChannel2Trim[packetAch0] = dataChannel2[packetAch0 + 1];
                        dataChannel3Trim[packetAch0] = dataChannel3[packetAch0 + 1];
                    }
                    dataChannel0 = dataChannel0Trim;
                    dataChannel1 = dataChannel1Trim;
                    dataChannel2 = dataChannel2Trim;
                    dataChannel3 = dataChannel3Trim;
                }

                double offsetChannel0;
                double offsetChannel1;
                double offsetChannel2;
                double offsetChannel3;
                // Offsets are 4-byte floats at reply bytes 8, 12, 16 and 20, one per channel.
                offsetChannel0 = BitConverter.ToSingle(respond, 8);
                offsetChannel1 = BitConverter.ToSingle(respond, 12);
                offsetChannel2 = BitConverter.ToSingle(respond, 16);
                offsetChannel3 = BitConverter.ToSingle(respond, 20);

                // NaN and infinity become 0.
                if (Double.IsInfinity(offsetChannel0) || Double.IsNaN(offsetChannel0))
                    offsetChannel0 = 0;
                if (Double.IsInfinity(offsetChannel1) || Double.IsNaN(offsetChannel1))
                    offsetChannel1 = 0;
                if (Double.IsInfinity(offsetChannel2) || Double.IsNaN(offsetChannel2))
                    offsetChannel2 = 0;
                if (Double.IsInfinity(offsetChannel3) || Double.IsNaN(offsetChannel3))
                    offsetChannel3 = 0;

                // Values beyond ±18.000001 count as invalid and become 0.
                if (offsetChannel0 < -18.000001 || offsetChannel0 > 18.000001) offsetChannel0 = 0;
                if (offsetChannel1 < -18.000001 || offsetChannel1 > 18.000001) offsetChannel1 = 0;
                if (offsetChannel2 < -18.000001 || offsetChannel2 > 18.000001) offsetChannel2 = 0;
                if (offsetChannel3 < -18.000001 || offsetChannel3 > 18.000001) offsetChannel3 = 0;

                double calibrationChannel0;
                double calibrationChannel1;
                double calibrationChannel2;
                double calibrationChannel3;
                // OffsetsY holds four entries per voltage range, one per channel, so range r and
                // channel c give index 4*(r-1)+c. Range 2 on channel B reads index 5.
                calibrationChannel0 = OffsetsY[4 * (VoltageRangeA - 1) + 0];
                calibrationChannel1 = OffsetsY[4 * (VoltageRangeB - 1) + 1];
                calibrationChannel2 = OffsetsY[4 * (VoltageRangeC - 1) + 2];
                calibrationChannel3 = OffsetsY[4 * (VoltageRangeD - 1) + 3];

                // Calibration is added only to data from the real device, not to demo data.
                if (!IsDemoMode)
                {
                    for (packetAch = 0; packetAch < dataChannel0.Length; packetAch++)
                    {
                        dataChannel0[packetAch] += calibrationChannel0;
                        dataChannel1[packetAch] += calibrationChannel1;
                        dataChannel2[packetAch] += calibrationChannel2;
                        dataChannel3[packetAch] += calibrationChannel3;
                    }
                }

                // Clamp again, since adding calibration can push samples out of 0..4095.
                for (packetAch = 0; packetAch < dataChannel0.Length; packetAch++)
                {
                    if (dataChannel0[packetAch] > 0xFFF)
                        dataChannel0[packetAch] = 0xFFF;
                    if (dataChannel1[packetAch] > 0xFFF)
                        dataChannel1[packetAch] = 0xFFF;
                    if (dataChannel2[packetAch] > 0xFFF)
                        dataChannel2[packetAch] = 0xFFF;
                    if (dataChannel3[packetAch] > 0xFFF)
                        dataChannel3[packetAch] = 0xFFF;

                    if (dataChannel0[packetAch] < 0)
                        dataChannel0[packetAch] = 0;
                    if (dataChannel1[packetAch] < 0)
                        dataChannel1[packetAch] = 0;
                    if (dataChannel2[packetAch] < 0)
                        dataChannel2[packetAch] = 0;
                    if (dataChannel3[packetAch] < 0)
                        dataChannel3[packetAch] = 0;
                }

                // Reply bytes 24 to 27 form a little-endian int. A set top bit makes it negative,
                // and the clamp below turns that into 0.
                int spin = respond[24] + (respond[25] << 8) + (respond[26] << 16) + (respond[27] << 24);
                // A raw value of 1,234,567 gives 8.64e9/1,234,567 ≈ 6998.4, rounded to 6998. A raw
                // 0 stays 0 to avoid dividing by zero.
                spin = (spin == 0 ? 0 : (int)Math.Round(8.64e9 / spin));
                if (spin < 0) spin = 0;
                if (spin > 9999) spin = 9999;
                // Rounds to the nearest ten, so 6998 becomes 7000. Math.Round sends midpoints to
                // the even neighbour, so 6985 gives 6980 and 6995 gives 7000.
                spin = (int)(10 * Math.Round(spin / (double)10));

                // Uses the RPM constructor, so the Oor values are 0 and IsRearranged is false.
                return new DataPacket(
                    respond[0], respond[1],
                    dataChannel0, dataChannel1, dataChannel2, dataChannel3,
                    offsetChannel0, offsetChannel1, offsetChannel2, offsetChannel3, spin, false);
            }
            catch (Exception)
            {
                throw;
            }
        }

		/// <summary>
		/// Метод осуществляет обмен с устройством, чтобы перевести его в режим "измерение напряжений".
		/// В этом режиме устройство измеряет напряжение каждого канала
		/// </summary>
		private void DataTransferDoCalibration()
		{
			try
			{
				// Sends the current request with DO_CALIBRATION_REQUEST and refills OffsetsY from
				// the reply. It always uses the FTDI driver, with no demo branch. A failed or
				// short exchange throws, which ends the worker with that error.
				FT_STATUS rtn = FT_STATUS.FT_OK;
				uint numBytesToSendReceive = 64;
				uint numBytesRequestedToRead = 0x1000; // 4096
				uint numBytesWrittenOrRead = 0;
				uint BytesReturned = 0;
				byte[] request = new byte[numBytesToSendReceive]; // by default 64 bytes
				byte[] respond = new byte[numBytesRequestedToRead];

				lock (new object())
				{
					request = IoCtrlPackage.ToRequestArray();
					request[0] = IoControlPackage.DO_CALIBRATION_REQUEST;

					rtn = FTDI.FT_Write(HandleFT, request, numBytesToSendReceive, ref numBytesWrittenOrRead);
				}

				rtn = FTDI.FT_Read(HandleFT, respond, numBytesRequestedToRead, ref BytesReturned); // command execution delay unknown

				if ((rtn != FT_STATUS.FT_OK) || numBytesWrittenOrRead != numBytesToSendReceive || BytesReturned != numBytesRequestedToRead)
				{
					throw new Exception(AppStrings.IoManagerUsbErrorText);
				}

				// Entry i is a 4-byte float at reply byte 96+4i, so a 16-entry table would read
				// bytes 96 to 159. Each value is also written to the console.
				for (int i = 0; i < OffsetsY.Length; i++)
				{
					OffsetsY[i] = BitConverter.ToSingle(respond, 4 * i + 96);
					Console.WriteLine(OffsetsY[i]);
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Метод осуществляет обмен с устройством, чтобы считать значения смещений, хранящихся в модуле
		/// </summary>
		private void DataTransferReadCalibration()
		{
			try
			{
				// Same exchange as DataTransferDoCalibration, with READ_CALIBRATION_REQUEST; only
				// the command byte differs.
				FT_STATUS rtn = FT_STATUS.FT_OK;
				uint numBytesToSendReceive = 64;
				uint numBytesRequestedToRead = 0x1000; // 4096
				uint numBytesWrittenOrRead = 0;
				uint BytesReturned = 0;
				byte[] request = new byte[numBytesToSendReceive]; // by default 64 bytes
				byte[] respond = new byte[numBytesRequestedToRead];

				lock (new object())
				{
					request = IoCtrlPackage.ToRequestArray();
					request[0] = IoControlPackage.READ_CALIBRATION_REQUEST;

					rtn = FTDI.FT_Write(HandleFT, request, numBytesToSendReceive, ref numBytesWrittenOrRead);
				}

				rtn = FTDI.FT_Read(HandleFT, respond, numBytesRequestedToRead, ref BytesReturned);

				if ((rtn != FT_STATUS.FT_OK) || numBytesWrittenOrRead != numBytesToSendReceive || BytesReturned != numBytesRequestedToRead)
				{
					throw new Exception(AppStrings.IoManagerUsbErrorText);
				}

				// Overwrites every OffsetsY entry, and later sample transfers add these entries to
				// their data.
				for (int i = 0; i < OffsetsY.Length; i++)
				{
					OffsetsY[i] = BitConverter.ToSingle(respond, 4 * i + 96);
					Console.WriteLine(OffsetsY[i]);
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Метод осуществляет обмен с устройством, чтобы сбросить значения смещений в модуле и считать значения смещений, уже готовые к использованию
		/// </summary>
		private void DataTransferResetCalibration()
		{
			try
			{
				// Same exchange again, with RESET_CALIBRATION_REQUEST; the reply is parsed into
				// OffsetsY in the same way.
				FT_STATUS rtn = FT_STATUS.FT_OK;
				uint numBytesToSendReceive = 64;
				uint numBytesRequestedToRead = 0x1000; // 4096
				uint numBytesWrittenOrRead = 0;
				uint BytesReturned = 0;
				byte[] request = new byte[numBytesToSendReceive]; // by default 64 bytes
				byte[] respond = new byte[numBytesRequestedToRead];

				lock (new object())
				{
					request = IoCtrlPackage.ToRequestArray();
					request[0] = IoControlPackage.RESET_CALIBRATION_REQUEST;

					rtn = FTDI.FT_Write(HandleFT, request, numBytesToSendReceive, ref numBytesWrittenOrRead);
				}

				rtn = FTDI.FT_Read(HandleFT, respond, numBytesRequestedToRead, ref BytesReturned);

				// A short write is still caught here through numBytesWrittenOrRead, but only after
				// the read has returned.
				if ((rtn != FT_STATUS.FT_OK) || numBytesWrittenOrRead != numBytesToSendReceive || BytesReturned != numBytesRequestedToRead)
				{
					throw new Exception(AppStrings.IoManagerUsbErrorText);
				}

				for (int i = 0; i < OffsetsY.Length; i++)
				{
					OffsetsY[i] = BitConverter.ToSingle(respond, 4 * i + 96);
					Console.WriteLine(OffsetsY[i]);
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		private void DataTransferAuthentication()
		{
		}

		/// <summary>
		/// Беспараметрический метод контролёра для обмена с устройством в соответствии с документом "Описание протокола обмена данными" (файл с таким именем)
		/// </summary>
		private void backWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			// Application.CurrentCulture applies to the calling thread, so this affects the worker
			// thread running the exchange.
			Application.CurrentCulture = new CultureInfo("en-US"); // Для нормального десятичного разделителя .

			// Whatever happens in the body, including an exception that ends the worker with an
			// error, the finally block closes the port when not in demo mode.
			try
			{
				// Если используется USB хост-контроллер FT2232H...

				if (!IsDemoMode)
				{
					// ...процедура открытия соединения с устройством (один раз для всех POST)

					FT_STATUS rtn = FTDI.FT_Open(0, ref HandleFT);

					// A failed open throws, and the exception reaches
					// backWorker_RunWorkerCompleted as the error.
					if (rtn != FT_STATUS.FT_OK)
					{
						throw new Exception(AppStrings.IoManagerDeviceErrorText);
					}

					// The port is set to 3,000,000 baud, 8N1, with RTS/CTS flow control, and
					// both buffers are purged before the first command.
					FTDI.FT_SetBaudRate(HandleFT, 3000000);
					FTDI.FT_SetDataCharacteristics(HandleFT, FT_BITS.FT_BITS_8, FT_STOP_BITS.FT_STOP_BITS_1, FT_PARITY.FT_PARITY_NONE);
					FTDI.FT_SetFlowControl(HandleFT, FT_FLOW_CONTROL.FT_FLOW_RTS_CTS, 0, 0);
					// The read timeout comes from ReadTimeout and the write timeout is 1000 ms.
					FTDI.FT_SetTimeouts(HandleFT, ReadTimeout, 1000);

					FTDI.FT_Purge(HandleFT, FT_PURGE.FT_PURGE_RX | FT_PURGE.FT_PURGE_TX);
				}

				// ...заполнение пакета запроса согласно настройкам контрола и частоте

				IoCtrlPackage.ResetValues();

				StreamPacketIndex = 24;

				// Определение режима

				WorkingMode wm;

				lock (new object())
				{
					// The mode is read once, so later changes to WorkingMode do not affect this
					// run.
					wm = WorkingMode;
				}

				if (IsDemoMode && wm == WorkingMode.SlowVariable)
				{
					VS.SlowVariableReset();
				}

				if (wm == WorkingMode.Stream)
				{
					// ...заполнение пакета запроса START STREAM
					// ...обмен данными и чтение

					DataTransferStreamStart();
					// Each pass reports one packet and then blocks until
					// backWorker_ProgressChanged sets waitHandle on the UI thread. The device is
					// therefore never asked for a new packet before the previous one has been
					// handed to the event handlers.
					while (true)
					{
						// ...проверка на отмену работы устройства

						if (backWorker.CancellationPending)
						{
							e.Cancel = true;
							// The device is told to stop streaming before the loop ends.
							DataTransferStreamCancel();
							break;
						}

						// ...заполнение пакета запроса READ STREAM

						backWorker.ReportProgress(0, DataTransferStreamRead());

						waitHandle.WaitOne();

						// ...небольшая задержка
						Thread.Sleep(1);
					}
				}
				else if (wm == WorkingMode.Multimeter)
				{
					// ...заполнение пакета запроса START MULTIMETER
					// ...обмен данными и чтение

					DataTransferMultimeterStart();
					// Same report-and-wait handshake as the stream loop.
					while (true)
					{
						// ...проверка на отмену работы устройства

						if (backWorker.CancellationPending)
						{
							e.Cancel = true;
							DataTransferMultimeterCancel();
							break;
						}

						// ...заполнение пакета запроса COUNT MULTIMETER

						backWorker.ReportProgress(0, DataTransferMultimeterRead());

						waitHandle.WaitOne();

						// ...небольшая задержка
						Thread.Sleep(1);
					}
				}

				// Stream and multimeter runs also reach this switch after their loops end.
				// CancellationPending is still set, so the Auto and Free loops exit on their first
				// check, and Single matches neither mode.
				switch (SynchroMode)
				{
					#region Auto

					case SynchroMode.Auto:
						while (true)
						{
							if (backWorker.CancellationPending)
							{
								e.Cancel = true;
								break;
							}

							switch (wm)
							{
								case WorkingMode.Oscilloscope: backWorker.ReportProgress(0, DataTransferNormal()); break;
								case WorkingMode.SlowVariable: backWorker.ReportProgress(0, DataTransferFree()); break;
								case WorkingMode.Sparkscope: backWorker.ReportProgress(0, DataTransferNormalSparkscope()); break;
								case WorkingMode.Distributor: backWorker.ReportProgress(0, DataTransferDistributor()); break;
								case WorkingMode.DIS_WastedSpark: backWorker.ReportProgress(0, DataTransferDIS_WastedSpark()); break;
                                case WorkingMode.DI_CoilOnPlug: backWorker.ReportProgress(0, DataTransferDI_CoilOnPlug()); break;
							}

							waitHandle.WaitOne();

							// ...небольшая задержка
							Thread.Sleep(1);
						}
						break;

					#endregion

					#region Free

					case SynchroMode.Free:
						while (true)
						{
							if (backWorker.CancellationPending)
							{
								e.Cancel = true;
								break;
							}

							// In Free synchro, every working mode uses DataTransferFree.
							backWorker.ReportProgress(0, DataTransferFree());

							waitHandle.WaitOne();

							// ...небольшая задержка
							Thread.Sleep(1);
						}
						break;

					#endregion

					#region Single

					// One exchange and no wait: the packet is reported and e.Cancel is set, so
					// RunWorkerCompleted sees a cancelled run. Other working modes report nothing.
					case SynchroMode.Single:
						switch (wm)
						{
							case WorkingMode.Oscilloscope:
								backWorker.ReportProgress(0, DataTransferSingle());
								e.Cancel = true;
								break;
							case WorkingMode.Sparkscope:
								backWorker.ReportProgress(0, DataTransferSingleSparkscope());
								e.Cancel = true;
								break;
						}
						break;

					#endregion
				}
			}
			finally
			{
				// ...процедура закрытия соединения с устройством (один раз для всех POST)

				if (!IsDemoMode)
					FTDI.FT_Close(HandleFT);
			}
		}

		/// <summary>
		/// Метод BackgroundWorker-а, вызываемый в результате вызова метода ReportProgress
		/// </summary>
		private void backWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			// Only DataPacket states raise the data event; a null from a failed transfer, or any
			// other state, is skipped.
			if (e.UserState is DataPacket packet)
			{
				// The second reply byte is compared with the current ChannelMode. A mismatch still
				// raises the event, with IsValid false.
				bool isValid = IoCtrlPackage.ChannelMode == packet.CheckByte1;

				OnIoDataReceived(new IoDataReceivedEventArgs(
					isValid, packet.DataA, packet.DataB, packet.DataC, packet.DataD,
                    packet.OffsetA, packet.OffsetB, packet.OffsetC, packet.OffsetD,
                    packet.OorA, packet.OorB, packet.OorC, packet.OorD,
					packet.RPM, packet.IsRearranged));
			}

			// Always set, so the worker loop continues even when no event was raised.
			waitHandle.Set();
		}

		/// <summary>
		/// Метод BackgroundWorker-а, вызываемый тогда, когда работа воркера прекратилась
		/// </summary>
		private void backWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// Cleared before the event, so handlers already see the manager as stopped.
			IsRunning = false;

			// When DoWork threw, Error holds the exception. After a cancel or a Single run,
			// Cancelled is true.
			OnIoCancelled(new IoCancelledEventArgs(e.Cancelled, e.Error));
		}

		/// <summary>
		/// Метод checkBW-а, осуществляющий фоновые операции
		/// </summary>
		private void backWorkerCheck_DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				// Any exception is swallowed, so a failed check reports nothing and DeviceChecked
				// is not raised.
				backWorkerCheck.ReportProgress(0, CheckDeviceStatusInBackground());
			}
			catch { }
		}

		/// <summary>
		/// Метод checkBW-а, вызываемый в результате вызова метода ReportProgress
		/// </summary>
		private void backWorkerCheck_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			// The cast unboxes the state, so CheckDeviceStatusInBackground must have returned a
			// ulong.
			OnDeviceChecked(new DeviceCheckedEventArgs((ulong)e.UserState));
		}
	}
}
