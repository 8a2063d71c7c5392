/*
 * Talks to a USB measuring device through the FTDI D2XX calls, or to the VirtualScope simulator
 * when demo mode is on. The public setters store acquisition and trigger settings in an
 * IoControlPackage, which supplies the 64-byte request sent to the device. IoStart runs the main
 * BackgroundWorker, and RequestDeviceCheck runs a second one. CheckDeviceStatusInBackground caches
 * the device number and the 32 calibration offsets in shared fields. DataTransferNormal then
 * applies those offsets to the samples it decodes, using the voltage ranges recorded by the
 * setters.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;

namespace IXVOTIX
{
    public partial class IoManager
    {
        /// <summary>
        /// Set to true by IoStart. While it is true, CheckDeviceStatusInBackground returns the
        /// cached DeviceNumber and does not open a port.
        /// </summary>
        private bool IsRunning;
        /// <summary>
        /// Cache flag for the device check. Once it is true, a check that still finds the expected
        /// device returns DeviceNumber without asking for the number or the offsets again. Every
        /// failure path sets it back to false.
        /// </summary>
        private bool IsDeviceNumberRead;
        /// <summary>
        /// Selects VS instead of the FTDI calls for transfers. It also makes the device check
        /// return a fixed number and skips the offset correction.
        /// </summary>
        private bool IsDemoMode;
        /// <summary>
        /// One-based range number, kept for the offset lookup in DataTransferNormal. Range r for
        /// channel k (A=0 to D=3) reads OffsetsY[4*(r-1)+k], so with 32 entries only 1 to 8 index
        /// inside the array.
        /// </summary>
        private int VoltageRangeA;
        private int VoltageRangeB;
        private int VoltageRangeC;
        private int VoltageRangeD;
        private int StreamPacketIndex;
        /// <summary>
        /// Read timeout in milliseconds that IoRecover passes to FT_SetTimeouts. The device check
        /// uses its own fixed 3000 instead.
        /// </summary>
        private uint ReadTimeout;
        /// <summary>
        /// Number assembled from bytes 8 to 15 of the device reply. The value 0 is what every
        /// failure path leaves behind.
        /// </summary>
        private ulong DeviceNumber;
        /// <summary>
        /// Calibration offsets, four per voltage range in channel order A, B, C, D. They stay 0.0
        /// until a device check reads them, and are then added to raw samples outside demo mode.
        /// </summary>
        private double[] OffsetsY;
        
        //Declare instances of classes
        private IoControlPackage          IoCtrlPackage;
        private WorkingMode               WorkingMode;
        private SynchroMode               SynchroMode;
        private BackgroundWorker          backWorker;
        private BackgroundWorker          backWorkerCheck;
        private AutoResetEvent            waitHandle;
        /// <summary>
        /// Port handle used by the acquisition transfer. It starts as a zero pointer, and IoRecover
        /// closes and reopens it. The device check opens its own local handle instead.
        /// </summary>
        private IntPtr                    HandleFT = new IntPtr();
        /// <summary>
        /// Simulator whose Write and Read return an FT_STATUS. DataTransferNormal uses it in place
        /// of the port when IsDemoMode is set.
        /// </summary>
        private VirtualScope              VS;

        /// <summary>
        /// Sets the defaults and wires both workers. Only the main worker accepts cancellation; the
        /// check worker always runs to the end.
        /// </summary>
        public IoManager()
        {
            //Initialize private fields
            IsRunning          = false;
            IsDeviceNumberRead = false;
            IsDemoMode         = false;

            // With every range at 1, the offset lookups land on OffsetsY entries 0, 1, 2 and 3.
            VoltageRangeA      =    1;
            VoltageRangeB      =    1;
            VoltageRangeC      =    1;
            VoltageRangeD      =    1;

            // 5000 ms, used only when IoRecover reopens the port.
            ReadTimeout        = 5000;
            DeviceNumber       =    0;
            
            // 32 entries: 8 ranges times 4 channels, matching the 4*(range-1)+channel indexing.
            OffsetsY           = new double[32];

            //Instantiate classes
            IoCtrlPackage      = new IoControlPackage();
            // Only the manager's copies are set here. VS is given a mode only through
            // SetIoWorkingMode and SetIoSynchroMode.
            WorkingMode        = WorkingMode.Oscilloscope;
            SynchroMode        = SynchroMode.Auto;
            backWorker         = new BackgroundWorker();
            backWorkerCheck    = new BackgroundWorker();
            waitHandle         = new AutoResetEvent(false);
            VS                 = new VirtualScope();

            //Setup first background worker for the main job
            backWorker.WorkerReportsProgress = true;
            // Needed for IoCancel, because CancelAsync on a worker without this setting throws
            // InvalidOperationException.
            backWorker.WorkerSupportsCancellation = true;
            backWorker.DoWork += backWorker_DoWork;
            backWorker.ProgressChanged += backWorker_ProgressChanged;
            backWorker.RunWorkerCompleted += backWorker_RunWorkerCompleted;

            //Setup second background worker for device check
            backWorkerCheck.WorkerReportsProgress = true;
            // Cancellation is not enabled for this worker, so a started device check cannot be
            // stopped early.
            backWorkerCheck.DoWork += backWorkerCheck_DoWork;
            backWorkerCheck.ProgressChanged += backWorkerCheck_ProgressChanged;
        }

        // Create delegates
        #region Delegates

        #region IoDataReceived
        private IoDataReceivedEventHandler _ioDataReceived;
        /// <summary>
        /// The accessors take lock(this) because delegate += and -= are read-modify-write. Two
        /// threads subscribing at once could otherwise drop one handler.
        /// </summary>
        public event IoDataReceivedEventHandler IoDataReceived
        {
            add
            {
                lock (this)
                {
                    _ioDataReceived += value;
                }
            }
            remove
            {
                lock (this)
                {
                    _ioDataReceived -= value;
                }
            }
        }
        #endregion

        #region IoCancelled
        private IoCancelledEventHandler _ioCancelled;
        /// <summary>
        /// Same locked add/remove pattern as IoDataReceived, guarding the _ioCancelled delegate.
        /// </summary>
        public event IoCancelledEventHandler IoCancelled
        {
            add
            {
                lock (this)
                {
                    _ioCancelled += value;
                }
            }
            remove
            {
                lock (this)
                {
                    _ioCancelled -= value;
                }
            }
        }
        #endregion

        #region DeviceChecked
        private DeviceCheckedEventHandler _deviceChecked;
        /// <summary>
        /// Same locked add/remove pattern, guarding the _deviceChecked delegate.
        /// </summary>
        public event DeviceCheckedEventHandler DeviceChecked
        {
            add
            {
                lock (this)
                {
                    _deviceChecked += value;
                }
            }
            remove
            {
                lock (this)
                {
                    _deviceChecked -= value;
                }
            }
        }
        #endregion

        #endregion

        // Define the methods and variables
        #region Public methods

        public void IoStart()
        {
            // The IsBusy guard makes a second IoStart during a run do nothing. Without it,
            // RunWorkerAsync would throw InvalidOperationException.
            if (!backWorker.IsBusy)
            {
                // Set before the worker starts, so any device check issued from now on returns the
                // cached number rather than opening a second handle.
                IsRunning = true;
                backWorker.RunWorkerAsync();
            }
        }

        public void IoCancel()
        {
            // CancelAsync only sets CancellationPending, so the work stops only when the worker
            // reads that flag. A request made while idle is cleared by the next RunWorkerAsync.
            backWorker.CancelAsync();
        }

        public void SetDemoMode(bool isDemoMode)
        {
            // Read again on every transfer and device check, so a change applies to the next call
            // without restarting anything.
            IsDemoMode = isDemoMode;
        }

        #region Work mode and Synchro mode control

        public void SetIoWorkingMode(WorkingMode workmode)
        {
            // The manager's copy and the simulator's copy are set together, so the demo source
            // follows the same mode as the real device path.
            this.WorkingMode = workmode;
            VS.WorkingMode = workmode;
        }

        public WorkingMode GetIoWorkingMode()
        {
            return this.WorkingMode;
        }

        public void SetIoSynchroMode(SynchroMode syncmode)
        {
            // Kept in step with VS in the same way as the working mode.
            this.SynchroMode = syncmode;
            VS.SynchroMode = syncmode;
        }

        public SynchroMode GetIoSynchroMode()
        {
            return this.SynchroMode;
        }
        #endregion

        #region Channel control

        public void SetIoChannelMode(byte chmode)
        {
            // Stored only in the package. It reaches the device with the next request built from
            // ToRequestArray.
            IoCtrlPackage.ChannelMode = chmode;
        }

        public void SetIoVoltageRangeA(byte voltrange)
        {
            // Stored twice: the int copy picks the calibration offset, the package copy goes out
            // in the request. For example, 3 here makes channel A read OffsetsY[8].
            VoltageRangeA = voltrange;
            IoCtrlPackage.VoltageRangeA = voltrange;
        }

        public void SetIoVoltageRangeB(byte voltrange)
        {
            VoltageRangeB = voltrange;
            IoCtrlPackage.VoltageRangeB = voltrange;
        }

        public void SetIoVoltageRangeC(byte voltrange)
        {
            VoltageRangeC = voltrange;
            IoCtrlPackage.VoltageRangeC = voltrange;
        }

        public void SetIoVoltageRangeD(byte voltrange)
        {
            VoltageRangeD = voltrange;
            IoCtrlPackage.VoltageRangeD = voltrange;
        }

        /// <summary>
        /// Like the other package-only setters, this takes effect with the next request the package
        /// produces.
        /// </summary>
        public void SetIoTimeRange(byte timerange)
        {
            IoCtrlPackage.TimeRange = timerange;
        }

        public void SetIoTimeRangeStream(byte timerange)
        {
            IoCtrlPackage.TimeRangeStream = timerange;
        }

        /// <summary>
        /// The ushort value is placed in the package as given; no range check is done here.
        /// </summary>
        public void SetIoPretrigger(ushort pretrig)
        {
            IoCtrlPackage.PretrigCoefficient = pretrig;
        }

        public void SetIoCouplingA(byte coupling)
        {
            IoCtrlPackage.CouplingA = coupling;
        }

        public void SetIoCouplingB(byte coupling)
        {
            IoCtrlPackage.CouplingB = coupling;
        }

        public void SetIoCouplingC(byte coupling)
        {
            IoCtrlPackage.CouplingC = coupling;
        }

        public void SetIoCouplingD(byte coupling)
        {
            IoCtrlPackage.CouplingD = coupling;
        }
        #endregion

        #region Synchro control

        public void SetIoSynchroChannel(byte syncch)
        {
            IoCtrlPackage.SynchroChannel = syncch;
        }

        /// <summary>
        /// When isStacked is true, the top four bits of level A are forced on before storing;
        /// levels B, C and D are stored unchanged.
        /// </summary>
        public void SetIoSynchroLevel(bool isStacked, ushort synclevA, byte synclevB, byte synclevC, byte synclevD)
        {
            // Example: synclevA 0x0123 stacked becomes 0x0123 | 0xF000 = 0xF123, and 0xF123 would
            // stay 0xF123. When not stacked, 0x0123 is stored as is.
            IoCtrlPackage.SynchroLevelA = isStacked ? (ushort)(synclevA | 0xF000) : synclevA;
            IoCtrlPackage.SynchroLevelB = synclevB;
            IoCtrlPackage.SynchroLevelC = synclevC;
            IoCtrlPackage.SynchroLevelD = synclevD;
        }

        public void SetIoSynchroEdge(byte syncedgeA, byte syncedgeB, byte syncedgeC, byte syncedgeD)
        {
            IoCtrlPackage.SynchroEdgeA = syncedgeA;
            IoCtrlPackage.SynchroEdgeB = syncedgeB;
            IoCtrlPackage.SynchroEdgeC = syncedgeC;
            IoCtrlPackage.SynchroEdgeD = syncedgeD;
        }

        public void SetIoSynchroHoldoff(byte synchldff)
        {
            IoCtrlPackage.SynchroHoldoff = synchldff;
        }

        public void SetIoSynchroWait(byte syncwait)
        {
            IoCtrlPackage.SynchroWait = syncwait;
        }
        /// <summary>
        /// Unlike the other synchro setters, this one takes an int and passes it to the package
        /// without narrowing.
        /// </summary>
        public void SetIoSynchroDelay(int syncdelay)
        {
            IoCtrlPackage.SynchroDelay = syncdelay;
        }

        #endregion

        #region Background worker for checking device

        /// <summary>
        /// RunWorkerAsync throws InvalidOperationException if a check is still running. The catch
        /// rethrows it unchanged, so the caller sees that exception.
        /// </summary>
        public void RequestDeviceCheck()
        {
            try
            {
                backWorkerCheck.RunWorkerAsync();
            }
            catch
            {
                throw;
            }
        }
        #endregion

        #endregion

        #region Private methods

        /// <summary>
        /// The null test makes raising a no-op when nobody subscribed. Handlers run synchronously
        /// on whichever thread calls this method.
        /// </summary>
        private void OnIoDataReceived(IoDataReceivedEventArgs e)
        {
            if (_ioDataReceived != null)
                _ioDataReceived(this, e);
        }

        /// <summary>
        /// Same pattern for cancellation notices: nothing happens without subscribers.
        /// </summary>
        private void OnIoCancelled(IoCancelledEventArgs e)
        {
            if (_ioCancelled != null)
                _ioCancelled(this, e);
        }

        /// <summary>
        /// Same pattern for device-check results.
        /// </summary>
        private void OnDeviceChecked(DeviceCheckedEventArgs e)
        {
            if (_deviceChecked != null)
                _deviceChecked(this, e);
        }

        /// <summary>
        /// Returns the connected device's number, or 0 when none is usable. On first success it
        /// also fills OffsetsY from a calibration reply. Demo mode and a running acquisition
        /// short-circuit before any FTDI call.
        /// </summary>
        private ulong CheckDeviceStatusInBackground()
        {
            // A fixed number so the demo path reports a device without any hardware.
            if (IsDemoMode)
                return 0x0123456789ABCDEF;

            // Returns the cached number during acquisition, without enumerating or opening a port.
            if (IsRunning)
            {
                return DeviceNumber;
            }
            IntPtr hPort = new IntPtr();
            try
            {
                FT_STATUS ftdiStatus = FT_STATUS.FT_OK;
                UInt32    ftdiDevCount = 0;

                // The first call reports how many devices exist, and the list array is sized from
                // that count. With a count of 0 the array is empty, devNodeList[0] below throws,
                // and the catch returns 0.
                ftdiStatus = FTDI.FT_CreateDeviceInfoList(ref ftdiDevCount);
                FT_DEVICE_LIST_INFO_NODE[] devNodeList = new FT_DEVICE_LIST_INFO_NODE[ftdiDevCount];
                ftdiStatus = FTDI.FT_GetDeviceInfoList(devNodeList, ref ftdiDevCount);

                // Only the first list entry is tested. Its ID is formatted as eight uppercase hex
                // digits (0x1234 becomes "00001234") and must equal the expected string exactly.
                if ((ftdiStatus != FT_STATUS.FT_OK) || (String.Format("{0:X8}", devNodeList[0].ID) != "04036015"))
                {
                    DeviceNumber = 0; IsDeviceNumberRead = false;
                    return DeviceNumber;
                }
                // Reached only after the device was seen again, so a cached number is never
                // returned for a device that has gone.
                if (IsDeviceNumberRead)
                    return DeviceNumber;

                UInt32 buffRLength = 64;
                UInt32 buffHLength = 4096;
                UInt32 bytesWritten = 0, bytesReceived = 0;
                Byte[] buffWrite = new byte[buffRLength];
                Byte[] buffRead = new byte[buffHLength];

                // Opening for work with the FTDI device
                ftdiStatus = FTDI.FT_Open(0, ref hPort);
                if (ftdiStatus != FT_STATUS.FT_OK)
                {
                    DeviceNumber = 0; IsDeviceNumberRead = false;
                    return DeviceNumber;
                }
                // Port setup: 3,000,000 baud, 8 data bits, 1 stop bit, no parity, RTS/CTS flow
                // control, then both buffers purged. The status of each of these calls is
                // overwritten by the next one.
                ftdiStatus = FTDI.FT_SetBaudRate(hPort, 3000000);
                ftdiStatus = FTDI.FT_SetDataCharacteristics(hPort, FT_BITS.FT_BITS_8, FT_STOP_BITS.FT_STOP_BITS_1, FT_PARITY.FT_PARITY_NONE);
                ftdiStatus = FTDI.FT_SetFlowControl(hPort, FT_FLOW_CONTROL.FT_FLOW_RTS_CTS, 0, 0);
                // FT_SetTimeouts takes the read timeout first (3000 ms) and then the write timeout
                // (1000 ms).
                ftdiStatus = FTDI.FT_SetTimeouts(hPort, 3000, 1000);
                ftdiStatus = FTDI.FT_Purge(hPort, FT_PURGE.FT_PURGE_RX | FT_PURGE.FT_PURGE_TX);

                // Setup name of outgoing data packet and sent request
                lock(new object())
                {
                    // The request starts as the current settings package, and byte 0 selects the
                    // request kind. The write sends buffRLength, 64 bytes, from that array.
                    buffWrite = IoCtrlPackage.ToRequestArray();
                    buffWrite[0] = IoControlPackage.DEVICE_NUMBER_REQUEST;
                    ftdiStatus = FTDI.FT_Write(hPort, buffWrite, buffRLength, ref bytesWritten);
                }
                // Receiving of answer packet 
                ftdiStatus = FTDI.FT_Read(hPort, buffRead, buffHLength, ref bytesReceived);
                // Verification of correct data packet reception
                if (ftdiStatus != FT_STATUS.FT_OK)
                {
                    // Only the read status decides failure here; the received byte count is not
                    // compared as it is in DataTransferNormal.
                    FTDI.FT_Close(hPort);
                    DeviceNumber = 0; IsDeviceNumberRead = false;
                    return DeviceNumber;
                }
                // Little-endian assembly of bytes 8 to 15. Example: bytes 8=0x01, 9=0x02 and the
                // rest zero give 0x0201 = 513.
                DeviceNumber = buffRead[8] + ((UInt64)buffRead[9] << 8) + 
                                             ((UInt64)buffRead[10] << 16) + ((UInt64)buffRead[11] << 24) + 
                                             ((UInt64)buffRead[12] << 32) + ((UInt64)buffRead[13] << 40) + 
                                             ((UInt64)buffRead[14] << 48) + ((UInt64)buffRead[15] << 56);
                // Set before the calibration read, so a failed calibration read still leaves the
                // number cached. Later checks then skip reading the offsets again.
                IsDeviceNumberRead = true;

                // Read the offsets of all ranges
                lock (new object())
                {
                    // Reuses the same request array, changing only byte 0, so the settings bytes
                    // match the number request.
                    buffWrite[0] = IoControlPackage.READ_CALIBRATION_REQUEST;
                    ftdiStatus = FTDI.FT_Write(hPort, buffWrite, buffRLength, ref bytesWritten);
                }
                ftdiStatus = FTDI.FT_Read(hPort, buffRead, buffHLength, ref bytesReceived);
                if (ftdiStatus == FT_STATUS.FT_OK)
                {
                    for (int j = 0; j < OffsetsY.Length; j++)
                    {
                        // Offsets are 4-byte floats starting at byte 96. Entry j sits at 96+4j, so
                        // entry 31 uses bytes 220 to 223. NaN and infinity are stored as 0.0 so
                        // they cannot spread into the samples.
                        double tmp = BitConverter.ToSingle(buffRead, 96 + 4 * j);
                        if (Double.IsInfinity(tmp) || Double.IsNaN(tmp))
                            OffsetsY[j] = 0.0;
                        else
                            OffsetsY[j] = tmp;
                    }
                }
                else
                {
                    // A failed calibration read zeroes every offset, so the samples are left
                    // uncorrected rather than shifted by old values.
                    for (int j = 0; j < OffsetsY.Length; j++)
                        OffsetsY[j] = 0.0;
                }

                FTDI.FT_Close(hPort);
                return DeviceNumber;
            }
            catch
            {
                // Any exception, including the one from an empty device list, resets the number
                // and the cache flag and reports 0.
                DeviceNumber = 0; IsDeviceNumberRead = false;
                return DeviceNumber;
            }
            finally
            {
                // The finally block runs on every exit from the try, including the returns that
                // already closed the port, and also when FT_Open failed with hPort still zero.
                FTDI.FT_Close(hPort);
            }
        }

        /// <summary>
        /// Arithmetic mean. An empty array gives 0.0/0, which is NaN, and a null array throws.
        /// </summary>
        private double Mean(double[] vData)
        {
            double tmp = 0.0d;

            for (int j = 0; j < vData.Length; j++)
                tmp += vData[j];

            return tmp / vData.Length;
        }

        /// <summary>
        /// Brings the transfer back to a known state after a failed exchange. Outside demo mode it
        /// closes HandleFT and reopens device 0 with the same line settings as the device check,
        /// but with ReadTimeout as the read timeout. In both modes it resets the package values and
        /// sets StreamPacketIndex to 24.
        /// </summary>
        private void IoRecover()
        {
            if (!IsDemoMode)
            {
                FTDI.FT_Close(HandleFT);
                // The return statuses from the reopen and setup calls are not checked, so a failed
                // reopen shows up only as a failed status on the next transfer.
                FTDI.FT_Open(0, ref HandleFT);
                FTDI.FT_SetBaudRate(HandleFT, 3000000);
                FTDI.FT_SetDataCharacteristics(HandleFT, FT_BITS.FT_BITS_8, FT_STOP_BITS.FT_STOP_BITS_1, FT_PARITY.FT_PARITY_NONE);
                FTDI.FT_SetFlowControl(HandleFT, FT_FLOW_CONTROL.FT_FLOW_RTS_CTS, 0, 0);
                FTDI.FT_SetTimeouts(HandleFT, ReadTimeout, 1000);
                FTDI.FT_Purge(HandleFT, FT_PURGE.FT_PURGE_RX | FT_PURGE.FT_PURGE_TX);
            }
            IoCtrlPackage.ResetValues();
            StreamPacketIndex = 24;
        }

        /// <summary>
        /// Performs one 64-byte request and 4096-byte reply on HandleFT, or through VS in demo
        /// mode. It returns null after calling IoRecover when the exchange fails, or a DataPacket
        /// holding the four clamped sample arrays plus frequency and duty-cycle values. Exceptions
        /// are not turned into null; they reach the caller.
        /// </summary>
        private DataPacket DataTransferNormal()
        {
            try
            {
                FT_STATUS ftdiStatus          = FT_STATUS.FT_OK;
                UInt32 buffRLength            = 64;
                UInt32 buffHLength            = 4096;
                UInt32 bytesWritten           = 0, bytesReceived = 0;

                Byte[] buffWrite              = new byte[buffRLength];
                Byte[] buffRead               = new byte[buffHLength];

                // Setup name of outgoing data packet and sent request
                lock(new object())
                {
                    // The request carries the current settings, and byte 0 marks it as a normal
                    // data request.
                    buffWrite                 = IoCtrlPackage.ToRequestArray();
                    buffWrite[0]              = IoControlPackage.NORMAL_REQUEST;
                    if (!IsDemoMode)
                        ftdiStatus            = FTDI.FT_Write(HandleFT, buffWrite, buffRLength, ref bytesWritten);
                    else
                    {
                        // In demo mode the byte counts are set to the full sizes, so only the
                        // status returned by VS can fail the check below.
                        bytesWritten          = buffRLength;
                        ftdiStatus            = VS.Write(buffWrite);
                    }
                }

                // Receiving of answer packet 
                if (!IsDemoMode)
                    ftdiStatus                = FTDI.FT_Read(HandleFT, buffRead, buffHLength, ref bytesReceived);
                else
                {
                    bytesReceived             = buffHLength;
                    ftdiStatus                = VS.Read(buffRead);
                }
                // Verification of correct data packet reception
                if ((ftdiStatus != FT_STATUS.FT_OK) || (bytesWritten != buffRLength) || (bytesReceived != buffHLength))
                {
                    // The exchange counts as failed on a bad status, a short write, or a reply
                    // that is not exactly 4096 bytes. The port is then reset and the caller gets
                    // null.
                    IoRecover(); return null;
                }

                // Extract length of data array from answer packet
                int dLength                   = buffRead[4] + (buffRead[5] << 8);
                // The sample count is the little-endian value of bytes 4 and 5 (0x2C, 0x01 gives
                // 300). It is raised to at least 2 so the arrays are never empty.
                if (dLength < 2)
                    dLength = 2;
                // The upper limit is (4096-96)/8 = 500. Sample 499 then uses bytes 4088 to 4095,
                // the last bytes of the reply.
                if (dLength > (int)(buffHLength - 96) / 8)
                    dLength = (int)(buffHLength - 96) / 8;
                // Four arrays of equal length. Every loop below relies on that, indexing all four
                // with the length of just one of them.
                double[] vData_CaC            = new double[dLength];
                double[] iData_CaC            = new double[dLength];
                double[] vData_CbD            = new double[dLength];
                double[] iData_CbD            = new double[dLength];

                // Initialise output data arrays
                for(int j = 0; j < vData_CaC.Length; j++)
                {
                    // 2047.5 is the middle of the 0 to 4095 sample range. Channels the reply does
                    // not fill stay at this value.
                    vData_CaC[j] = 2047.5;
                    iData_CaC[j] = 2047.5;
                    vData_CbD[j] = 2047.5;
                    iData_CbD[j] = 2047.5;
                }
                // Extract voltage and current data from answer packet
                switch (buffRead[1] & 0x0F)
                {
                    // The low four bits of byte 1 choose which arrays are filled. Values 1, 2 and
                    // 3 fill only the CaC pair; 4, 8 and 12 fill only the CbD pair; 6 and 9 fill
                    // one array from each pair; 0 fills none; the rest fill all four.
                    case 0x01:
                    for (int j = 0; j < vData_CaC.Length; j++)
                    {
                        // Each sample is 8 bytes starting at offset 96: vCaC at +0, iCaC at +2,
                        // vCbD at +4 and iCbD at +6, each a little-endian 16-bit value.
                        vData_CaC[j] = buffRead[ 8*j + 96] + (buffRead[ 8*j + 97] << 8);
                        iData_CaC[j] = buffRead[ 8*j + 98] + (buffRead[ 8*j + 99] << 8);

                        // Raw 16-bit values can reach 65535 and are capped at 4095. For example,
                        // bytes 0xFF, 0x0F give exactly 4095 and pass unchanged.
                        if (vData_CaC[j] > 4095)
                            vData_CaC[j] = 4095;
                        if (iData_CaC[j] > 4095)
                            iData_CaC[j] = 4095;

                        if (vData_CaC[j] < 0)
                            vData_CaC[j] = 0;
                        if (iData_CaC[j] < 0)
                            iData_CaC[j] = 0;
                    }
                    break;
                    case 0x02:
                    for (int j = 0; j < vData_CaC.Length; j++)
                    {
                        vData_CaC[j] = buffRead[ 8*j + 96] + (buffRead[ 8*j + 97] << 8);
                        iData_CaC[j] = buffRead[ 8*j + 98] + (buffRead[ 8*j + 99] << 8);
                        if (vData_CaC[j] > 4095)
                            vData_CaC[j] = 4095;
                        if (iData_CaC[j] > 4095)
                            iData_CaC[j] = 4095;
                        if (vData_CaC[j] < 0)
                            vData_CaC[j] = 0;
                        if (iData_CaC[j] < 0)
                            iData_CaC[j] = 0;
                    }
                    break;
                    case 0x03:
                    for (int j = 0; j < vData_CaC.Length; j++)
                    {
                        vData_CaC[j] = buffRead[ 8*j + 96] + (buffRead[ 8*j + 97] << 8);
                        iData_CaC[j] = buffRead[ 8*j + 98] + (buffRead[ 8*j + 99] << 8);
                        if (vData_CaC[j] > 4095)
                            vData_CaC[j] = 4095;
                        if (iData_CaC[j] > 4095)
                            iData_CaC[j] = 4095;
                        if (vData_CaC[j] < 0)
                            vData_CaC[j] = 0;
                        if (iData_CaC[j] < 0)
                            iData_CaC[j] = 0;
                    }
                    break;
                    // Only the CbD pair, taken from bytes +4 to +7 of each sample. The CaC arrays
                    // keep the 2047.5 midpoint.
                    case 0x04:
                    for (int j = 0; j < vData_CbD.Length; j++)
                    {
                        vData_CbD[j] = buffRead[8*j + 100] + (buffRead[8*j + 101] << 8);
                        iData_CbD[j] = buffRead[8*j + 102] + (buffRead[8*j + 103] << 8);
                        if (vData_CbD[j] > 4095)
                            vData_CbD[j] = 4095;
                        if (iData_CbD[j] > 4095)
                            iData_CbD[j] = 4095;
                        if (vData_CbD[j] < 0)
                            vData_CbD[j] = 0;
                        if (iData_CbD[j] < 0)
                            iData_CbD[j] = 0;
                    }
                    break;
                    // All four arrays are filled from the full 8-byte sample.
                    case 0x05:
                    for (int j = 0; j < vData_CaC.Length; j++)
                    {
                        vData_CaC[j] = buffRead[ 8*j + 96] + (buffRead[ 8*j + 97] << 8);
                        iData_CaC[j] = buffRead[ 8*j + 98] + (buffRead[ 8*j + 99] << 8);
                        vData_CbD[j] = buffRead[8*j + 100] + (buffRead[8*j + 101] << 8);
                        iData_CbD[j] = buffRead[8*j + 102] + (buffRead[8*j + 103] << 8);
                        if (vData_CaC[j] > 4095)
                            vData_CaC[j] = 4095;
                        if (iData_CaC[j] > 4095)
                            iData_CaC[j] = 4095;
                        if (vData_CbD[j] > 4095)
                            vData_CbD[j] = 4095;
                        if (iData_CbD[j] > 4095)
                            iData_CbD[j] = 4095;
                        if (vData_CaC[j] < 0)
                            vData_CaC[j] = 0;
                        if (iData_CaC[j] < 0)
                            iData_CaC[j] = 0;
                        if (vData_CbD[j] < 0)
                            vData_CbD[j] = 0;
                        if (iData_CbD[j] < 0)
                            iData_CbD[j] = 0;
                    }
                    break;
                    // Mixed case: iCaC from +2 and vCbD from +4. vCaC and iCbD keep the midpoint.
                    case 0x06:
                    for (int j = 0; j < iData_CaC.Length; j++)
                    {
                        iData_CaC[j] = buffRead[ 8*j + 98] + (buffRead[ 8*j + 99] << 8);
                        vData_CbD[j] = buffRead[8*j + 100] + (buffRead[8*j + 101] << 8);
                        if (iData_CaC[j] > 4095)
                            iData_CaC[j] = 4095;
                        if (vData_CbD[j] > 4095)
                            vData_CbD[j] = 4095;
                        if (iData_CaC[j] < 0)
                            iData_CaC[j] = 0;
                        if (vData_CbD[j] < 0)
                            vData_CbD[j] = 0;
                    }
                    break;
                    case 0x07:
                    for (int j = 0; j < vData_CaC.Length; j++)
                    {
                        vData_CaC[j] = buffRead[ 8*j + 96] + (buffRead[ 8*j + 97] << 8);
                        iData_CaC[j] = buffRead[ 8*j + 98] + (buffRead[ 8*j + 99] << 8);
                        vData_CbD[j] = buffRead[8*j + 100] + (buffRead[8*j + 101] << 8);
                        iData_CbD[j] = buffRead[8*j + 102] + (buffRead[8*j + 103] << 8);
                        if (vData_CaC[j] > 4095)
                            vData_CaC[j] = 4095;
                        if (iData_CaC[j] > 4095)
                            iData_CaC[j] = 4095;
                        if (vData_CbD[j] > 4095)
                            vData_CbD[j] = 4095;
                        if (iData_CbD[j] > 4095)
                            iData_CbD[j] = 4095;
                        if (vData_CaC[j] < 0)
                            vData_CaC[j] = 0;
                        if (iData_CaC[j] < 0)
                            iData_CaC[j] = 0;
                        if (vData_CbD[j] < 0)
                            vData_CbD[j] = 0;
                        if (iData_CbD[j] < 0)
                            iData_CbD[j] = 0;
                    }
                    break;
                    case 0x08:
                    for (int j = 0; j < vData_CbD.Length; j++)
                    {
                        vData_CbD[j] = buffRead[8*j + 100] + (buffRead[8*j + 101] << 8);
                        iData_CbD[j] = buffRead[8*j + 102] + (buffRead[8*j + 103] << 8);
                        if (vData_CbD[j] > 4095)
                            vData_CbD[j] = 4095;
                        if (iData_CbD[j] > 4095)
                            iData_CbD[j] = 4095;
                        if (vData_CbD[j] < 0)
                            vData_CbD[j] = 0;
                        if (iData_CbD[j] < 0)
                            iData_CbD[j] = 0;
                    }
                    break;
                    // Mixed case: vCaC from +0 and iCbD from +6. iCaC and vCbD keep the midpoint.
                    case 0x09:
                    for (int j = 0; j < vData_CaC.Length; j++)
                    {
                        vData_CaC[j] = buffRead[ 8*j + 96] + (buffRead[ 8*j + 97] << 8);
                        iData_CbD[j] = buffRead[8*j + 102] + (buffRead[8*j + 103] << 8);
                        if (vData_CaC[j] > 4095)
                            vData_CaC[j] = 4095;
                        if (iData_CbD[j] > 4095)
                            iData_CbD[j] = 4095;
                        if (vData_CaC[j] < 0)
                            vData_CaC[j] = 0;
                        if (iData_CbD[j] < 0)
                            iData_CbD[j] = 0;
                    }
                    break;
                    case 0x0A:
                    for (int j = 0; j < vData_CaC.Length; j++)
                    {
                        vData_CaC[j] = buffRead[ 8*j + 96] + (buffRead[ 8*j + 97] << 8);
                        iData_CaC[j] = buffRead[ 8*j + 98] + (buffRead[ 8*j + 99] << 8);
                        vData_CbD[j] = buffRead[8*j + 100] + (buffRead[8*j + 101] << 8);
                        iData_CbD[j] = buffRead[8*j + 102] + (buffRead[8*j + 103] << 8);
                        if (vData_CaC[j] > 4095)
                            vData_CaC[j] = 4095;
                        if (iData_CaC[j] > 4095)
                            iData_CaC[j] = 4095;
                        if (vData_CbD[j] > 4095)
                            vData_CbD[j] = 4095;
                        if (iData_CbD[j] > 4095)
                            iData_CbD[j] = 4095;
                        if (vData_CaC[j] < 0)
                            vData_CaC[j] = 0;
                        if (iData_CaC[j] < 0)
                            iData_CaC[j] = 0;
                        if (vData_CbD[j] < 0)
                            vData_CbD[j] = 0;
                        if (iData_CbD[j] < 0)
                            iData_CbD[j] = 0;
                    }
                    break;
                    case 0x0B:
                    for (int j = 0; j < vData_CaC.Length; j++)
                    {
                        vData_CaC[j] = buffRead[ 8*j + 96] + (buffRead[ 8*j + 97] << 8);
                        iData_CaC[j] = buffRead[ 8*j + 98] + (buffRead[ 8*j + 99] << 8);
                        vData_CbD[j] = buffRead[8*j + 100] + (buffRead[8*j + 101] << 8);
                        iData_CbD[j] = buffRead[8*j + 102] + (buffRead[8*j + 103] << 8);
                        if (vData_CaC[j] > 4095)
                            vData_CaC[j] = 4095;
                        if (iData_CaC[j] > 4095)
                            iData_CaC[j] = 4095;
                        if (vData_CbD[j] > 4095)
                            vData_CbD[j] = 4095;
                        if (iData_CbD[j] > 4095)
                            iData_CbD[j] = 4095;
                        if (vData_CaC[j] < 0)
                            vData_CaC[j] = 0;
                        if (iData_CaC[j] < 0)
                            iData_CaC[j] = 0;
                        if (vData_CbD[j] < 0)
                            vData_CbD[j] = 0;
                        if (iData_CbD[j] < 0)
                            iData_CbD[j] = 0;
                    }
                    break;
                    case 0x0C:
                    for (int j = 0; j < vData_CbD.Length; j++)
                    {
                        vData_CbD[j] = buffRead[8*j + 100] + (buffRead[8*j + 101] << 8);
                        iData_CbD[j] = buffRead[8*j + 102] + (buffRead[8*j + 103] << 8);
                        if (vData_CbD[j] > 4095)
                            vData_CbD[j] = 4095;
                        if (iData_CbD[j] > 4095)
                            iData_CbD[j] = 4095;
                        if (vData_CbD[j] < 0)
                            vData_CbD[j] = 0;
                        if (iData_CbD[j] < 0)
                            iData_CbD[j] = 0;
                    }
                    break;
                    case 0x0D:
                    for (int j = 0; j < vData_CaC.Length; j++)
                    {
                        vData_CaC[j] = buffRead[ 8*j + 96] + (buffRead[ 8*j + 97] << 8);
                        iData_CaC[j] = buffRead[ 8*j + 98] + (buffRead[ 8*j + 99] << 8);
                        vData_CbD[j] = buffRead[8*j + 100] + (buffRead[8*j + 101] << 8);
                        iData_CbD[j] = buffRead[8*j + 102] + (buffRead[8*j + 103] << 8);
                        if (vData_CaC[j] > 4095)
                            vData_CaC[j] = 4095;
                        if (iData_CaC[j] > 4095)
                            iData_CaC[j] = 4095;
                        if (vData_CbD[j] > 4095)
                            vData_CbD[j] = 4095;
                        if (iData_CbD[j] > 4095)
                            iData_CbD[j] = 4095;
                        if (vData_CaC[j] < 0)
                            vData_CaC[j] = 0;
                        if (iData_CaC[j] < 0)
                            iData_CaC[j] = 0;
                        if (vData_CbD[j] < 0)
                            vData_CbD[j] = 0;
                        if (iData_CbD[j] < 0)
                            iData_CbD[j] = 0;
                    }
                    break;
                    case 0x0E:
                    for (int j = 0; j < vData_CaC.Length; j++)
                    {
                        vData_CaC[j] = buffRead[ 8*j + 96] + (buffRead[ 8*j + 97] << 8);
                        iData_CaC[j] = buffRead[ 8*j + 98] + (buffRead[ 8*j + 99] << 8);
                        vData_CbD[j] = buffRead[8*j + 100] + (buffRead[8*j + 101] << 8);
                        iData_CbD[j] = buffRead[8*j + 102] + (buffRead[8*j + 103] << 8);
                        if (vData_CaC[j] > 4095)
                            vData_CaC[j] = 4095;
                        if (iData_CaC[j] > 4095)
                            iData_CaC[j] = 4095;
                        if (vData_CbD[j] > 4095)
                            vData_CbD[j] = 4095;
                        if (iData_CbD[j] > 4095)
                            iData_CbD[j] = 4095;
                        if (vData_CaC[j] < 0)
                            vData_CaC[j] = 0;
                        if (iData_CaC[j] < 0)
                            iData_CaC[j] = 0;
                        if (vData_CbD[j] < 0)
                            vData_CbD[j] = 0;
                        if (iData_CbD[j] < 0)
                            iData_CbD[j] = 0;
                    }
                    break;
                    case 0x0F:
                    for (int j = 0; j < vData_CaC.Length; j++)
                    {
                        vData_CaC[j] = buffRead[ 8*j + 96] + (buffRead[ 8*j + 97] << 8);
                        iData_CaC[j] = buffRead[ 8*j + 98] + (buffRead[ 8*j + 99] << 8);
                        vData_CbD[j] = buffRead[8*j + 100] + (buffRead[8*j + 101] << 8);
                        iData_CbD[j] = buffRead[8*j + 102] + (buffRead[8*j + 103] << 8);
                        if (vData_CaC[j] > 4095)
                            vData_CaC[j] = 4095;
                        if (iData_CaC[j] > 4095)
                            iData_CaC[j] = 4095;
                        if (vData_CbD[j] > 4095)
                            vData_CbD[j] = 4095;
                        if (iData_CbD[j] > 4095)
                            iData_CbD[j] = 4095;
                        if (vData_CaC[j] < 0)
                            vData_CaC[j] = 0;
                        if (iData_CaC[j] < 0)
                            iData_CaC[j] = 0;
                        if (vData_CbD[j] < 0)
                            vData_CbD[j] = 0;
                        if (iData_CbD[j] < 0)
                            iData_CbD[j] = 0;
                    }
                    break;
                    // Nothing is decoded, so all four arrays keep 2047.5 before the offset step.
                    case 0x00:
                    break;
                    default:
                    for (int j = 0; j < vData_CaC.Length; j++)
                    {
                        vData_CaC[j] = buffRead[ 8*j + 96] + (buffRead[ 8*j + 97] << 8);
                        iData_CaC[j] = buffRead[ 8*j + 98] + (buffRead[ 8*j + 99] << 8);

                        if (vData_CaC[j] > 4095)
                            vData_CaC[j] = 4095;
                        if (iData_CaC[j] > 4095)
                            iData_CaC[j] = 4095;

                        if (vData_CaC[j] < 0)
                            vData_CaC[j] = 0;
                        if (iData_CaC[j] < 0)
                            iData_CaC[j] = 0;
                    }
                    break;
                }
                // Extract Frequency and Duty cycle data from answer packet
                double vFrequencyCbD          = BitConverter.ToSingle(buffRead,  8);
                // Four little-endian floats at bytes 8, 12, 16 and 20: frequency CbD, frequency
                // CaC, duty cycle CbD, duty cycle CaC. They are widened to double.
                double vFrequencyCaC          = BitConverter.ToSingle(buffRead, 12);
                double vDutyCycleCbD          = BitConverter.ToSingle(buffRead, 16);
                double vDutyCycleCaC          = BitConverter.ToSingle(buffRead, 20);
                // NaN or infinity in any of the four values is replaced by 0.0 before the range
                // test.
                if (Double.IsInfinity(vFrequencyCbD) || Double.IsNaN(vFrequencyCbD))
                    vFrequencyCbD = 0.0;
                if (Double.IsInfinity(vFrequencyCaC) || Double.IsNaN(vFrequencyCaC))
                    vFrequencyCaC = 0.0;
                if (Double.IsInfinity(vDutyCycleCbD) || Double.IsNaN(vDutyCycleCbD))
                    vDutyCycleCbD = 0.0;
                if (Double.IsInfinity(vDutyCycleCaC) || Double.IsNaN(vDutyCycleCaC))
                    vDutyCycleCaC = 0.0;
                // Values whose magnitude is above 18.000001 are replaced by 0.0. For example, 20.5
                // becomes 0.0 while -18.0 is kept.
                if ((vFrequencyCbD < -18.000001) || (vFrequencyCbD > 18.000001))
                    vFrequencyCbD = 0.0;
                if ((vFrequencyCaC < -18.000001) || (vFrequencyCaC > 18.000001))
                    vFrequencyCaC = 0.0;
                if ((vDutyCycleCbD < -18.000001) || (vDutyCycleCbD > 18.000001))
                    vDutyCycleCbD = 0.0;
                if ((vDutyCycleCaC < -18.000001) || (vDutyCycleCaC > 18.000001))
                    vDutyCycleCaC = 0.0;
                // Consider the individual Y-offset factors for each voltage range of each channel

                double vOffsetsA              = OffsetsY[4*(VoltageRangeA-1)  ];
                // Offsets are chosen by each channel's range and position. B at range 2 reads
                // 4*1+1 = 5, and D at range 8 reads 31. A stored range of 0 gives a negative index
                // and throws out of this method.
                double vOffsetsB              = OffsetsY[4*(VoltageRangeB-1)+1];
                double vOffsetsC              = OffsetsY[4*(VoltageRangeC-1)+2];
                double vOffsetsD              = OffsetsY[4*(VoltageRangeD-1)+3];

                // Calibration is skipped in demo mode, so simulated samples are used as they came
                // from VS.
                if (!IsDemoMode)
                {
                    for (int j = 0; j < vData_CaC.Length; j++)
                    {
                        // Offsets are added to every element, including arrays still holding the
                        // 2047.5 midpoint, so those shift by the offset too.
                        vData_CaC[j]+= vOffsetsA;
                        iData_CaC[j]+= vOffsetsB;
                        vData_CbD[j]+= vOffsetsC;
                        iData_CbD[j]+= vOffsetsD;
                    }
                }
                // Clamped again because an offset can push a sample outside 0 to 4095. For
                // example, 4090 + 12.3 becomes 4095, and 3 - 7.5 becomes 0.
                for (int j = 0; j < vData_CaC.Length; j++)
                {
                    if (vData_CaC[j] > 4095)
                        vData_CaC[j] = 4095;
                    if (iData_CaC[j] > 4095)
                        iData_CaC[j] = 4095;
                    if (vData_CbD[j] > 4095)
                        vData_CbD[j] = 4095;
                    if (iData_CbD[j] > 4095)
                        iData_CbD[j] = 4095;

                    if (vData_CaC[j] < 0)
                        vData_CaC[j] = 0;
                    if (iData_CaC[j] < 0)
                        iData_CaC[j] = 0;
                    if (vData_CbD[j] < 0)
                        vData_CbD[j] = 0;
                    if (iData_CbD[j] < 0)
                        iData_CbD[j] = 0;
                }
                // Write all extracted data to output data packet
                return new DataPacket(buffRead[0], buffRead[1],
                                                      vData_CaC, iData_CaC,
                                                      vData_CbD, iData_CbD,
                                                      vFrequencyCbD, vFrequencyCaC,
                                                      vDutyCycleCbD, vDutyCycleCaC);
            }

            catch(Exception)
            {
                // Rethrown unchanged, so the caller can tell an exception, which propagates, from
                // a failed exchange, which returns null.
                throw;
            }
        }
        #endregion
    }
}
