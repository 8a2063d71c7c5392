/*
 * Sits between the device I/O layer and the user interface of a four-channel measuring instrument.
 * Menu and panel events from the static EventManager become IoManager setup calls. Raw samples
 * that IoManager delivers are converted to volts and passed on through this class's own
 * MeasurementData event. A start click stops the device-polling timer, clears that mode's history
 * buffer and calls IoStart, and the IoCancelled handler restarts the polling timer. The
 * calibration slope, offset and range fields are shared by every working mode, so the latest
 * signal-change event from any panel sets the scaling for all later samples. The triggered modes
 * keep a 100-packet history for Undo/Redo, while Stream and Multimeter join incoming chunks into
 * 1000-sample blocks.
 */
namespace IXVOTIX {
    using System;
    using System.Windows.Forms;
    public class AppSignalManager {
        // A private class that manages the buffer job
        private class SignalBuffer {
            /// <summary>
            /// Length of the packet array. The array is replaced but never resized, so 0 to 99 are
            /// the only indexes GetPacket accepts.
            /// </summary>
            private const int CAPACITY = 100;
            /// <summary>
            /// Set when the 100th packet is stored. From then on AddPacket shifts the contents
            /// instead of writing at Index.
            /// </summary>
            private bool IsFull;
            /// <summary>
            /// Next free slot while filling. It stays at CAPACITY once IsFull is set, and only
            /// Reset brings it back to 0.
            /// </summary>
            private int Index;
            private SignalPacket[] Packets;

            // Constructor without parameters
            public SignalBuffer() {
                // Starts empty: every slot of a new reference array is null.
                IsFull = false;
                Index = 0;
                Packets = new SignalPacket[CAPACITY];
            }
            // Reset the queue of packets
            public void Reset() {
                // Clears the slots in place instead of allocating, so the array keeps its CAPACITY
                // length. A GetPacket call after Reset returns null until the slot is refilled.
                IsFull = false;
                Index = 0;
                for (int i = 0; i < Packets.Length; i++) {
                    Packets[i] = null;
                }
            }
            // Adds a packet to the queue
            public void AddPacket(SignalPacket sp) {
                // Full case: a new array is built with every packet moved one slot toward 0, the
                // packet in slot 0 is dropped, and sp goes last. Example: after 101 adds, slot 0
                // holds the 2nd packet and slot 99 the 101st. Each add in this state copies 99
                // references.
                if (IsFull) {
                    SignalPacket[] packets = new SignalPacket[Packets.Length];
                    for (int i = 0; i < Packets.Length - 1; i++) {
                        packets[i] = Packets[i + 1];
                    }
                    packets[Packets.Length - 1] = sp;
                    Packets = packets;
                } else {
                    // Filling case: write at Index and advance. When Index reaches 100 the buffer
                    // is marked full and Index stays there.
                    Packets[Index] = sp;
                    Index++;
                    if (Index == Packets.Length) {
                        IsFull = true;
                    }
                }
            }
            // Get a packet by the queue index
            public SignalPacket GetPacket(int index) {
                // No bounds check of its own. An index outside 0..99 throws
                // IndexOutOfRangeException, and a slot not yet filled returns null.
                return Packets[index];
            }
        }

        /// <summary>
        /// Raised by each TimerSlowVar tick and cleared when a SlowVariable packet is published. At
        /// most one packet goes out per tick, however many data events arrive in between.
        /// </summary>
        private bool IsSlowVarReadyToSend;
        /// <summary>
        /// Time index copied into every SignalPacket built here. The oscilloscope, stream,
        /// multimeter, sparkscope and ignition time handlers update it; the slow-variable time
        /// handler does not.
        /// </summary>
        private int TimeIndex;
        /// <summary>
        /// Per-channel cache of the last range code sent through SetIoVoltageRangeX. The signal
        /// handlers compare against it to skip channels whose code has not changed.
        /// </summary>
        private int VoltRangeA;
        private int VoltRangeB;
        private int VoltRangeC;
        private int VoltRangeD;
        /// <summary>
        /// Counts SlowVariable packets published since the last SlowVariable start click. When it
        /// reaches 500 the acquisition is cancelled.
        /// </summary>
        private int SlowVarCounter;
        /// <summary>
        /// Number of samples already held in StreamPacket toward the current 1000-sample block.
        /// Stream and Multimeter modes both use it.
        /// </summary>
        private int StreamIndex;
        /// <summary>
        /// Per-channel linear calibration applied to every raw sample: value = slope * raw +
        /// offset. The signal handlers copy these from CalibSlopes and CalibOffsets.
        /// </summary>
        private double CalibSlopeA;
        private double CalibSlopeB;
        private double CalibSlopeC;
        private double CalibSlopeD;
        private double CalibOffsetA;
        private double CalibOffsetB;
        private double CalibOffsetC;
        private double CalibOffsetD;
        /// <summary>
        /// Three parallel jagged tables indexed [mode][range index]. For each pair, the slope,
        /// offset and range code belong together, so each row must have the same length in all
        /// three tables: 8, 8, 8, 5, 4, 4, 5.
        /// </summary>
        private int[][] VoltRanges;
        private double[][] CalibSlopes;
        private double[][] CalibOffsets;

        /// <summary>
        /// Created and wired in the constructor. Every device command issued by this class goes
        /// through it.
        /// </summary>
        private IoManager IoManager;
        /// <summary>
        /// Per-mode histories for Undo/Redo. The triggered modes store each packet; BufferStream
        /// instead receives completed Stream blocks.
        /// </summary>
        private SignalBuffer BufferOscilloscope;
        private SignalBuffer BufferStream;
        private SignalBuffer BufferSparkscope;
        private SignalBuffer BufferDistributor;
        private SignalBuffer BufferWastedSpark;
        private SignalBuffer BufferCoilOnPlug;
        /// <summary>
        /// Partial block being assembled in Stream and Multimeter modes; only its first StreamIndex
        /// samples are read. It is null before the first chunk, which the copy loops tolerate
        /// because they then run zero times.
        /// </summary>
        private SignalPacket StreamPacket;
        /// <summary>
        /// TimerDevice polls for the connected device while no acquisition runs, and TimerSlowVar
        /// paces SlowVariable output. Both are Windows Forms timers, so their Tick handlers run on
        /// the UI thread.
        /// </summary>
        private Timer TimerDevice;
        private Timer TimerSlowVar;

        /// <summary>
        /// Chooses the branch of IoManager_IoDataReceived that handles incoming data. Only the two
        /// main-menu handlers change it.
        /// </summary>
        private WorkingMode WorkingMode;
        /// <summary>
        /// Last status derived from a device check. DeviceChanged is raised only when a new check
        /// gives a different value.
        /// </summary>
        private DeviceStatus DeviceStatus;

        // Constructor without parameters
        public AppSignalManager() {
            IsSlowVarReadyToSend = false;
            TimeIndex = 12;
            StreamIndex = 0;
            BufferOscilloscope = new SignalBuffer();
            BufferStream = new SignalBuffer();
            BufferSparkscope = new SignalBuffer();
            BufferDistributor = new SignalBuffer();
            BufferWastedSpark = new SignalBuffer();
            BufferCoilOnPlug = new SignalBuffer();
            TimerDevice = new Timer();
            TimerSlowVar = new Timer();
            WorkingMode = WorkingMode.Oscilloscope;
            DeviceStatus = DeviceStatus.None;
            // Slope rows by mode: X2, X10, X20, the three N variants, then a coil-current row.
            // Worked example with row 0, index 0 and its offset of -20: raw 0 gives -20, raw 2048
            // gives about 20.005 - 20 = 0.005, and raw 4095 gives 40.0 - 20 = 20.0.
            CalibSlopes = new double[][] {
                // modeX2
                new double[] {
                    0.009768009768009768,
                    0.004884004884004884,
                    0.002442002442002442,
                    0.0009768009768009768,
                    0.0004884004884004884,
                    0.0002442002442002442,
                    0.00009768009768009768,
                    0.00004884004884004884},
                // modeX10
                new double[] {
                    0.09768009768009768,
                    0.04884004884004884,
                    0.02442002442002442,
                    0.009768009768009768,
                    0.004884004884004884,
                    0.002442002442002442,
                    0.0009768009768009768,
                    0.0004884004884004884},
                // modeX20
                new double[] {
                    0.19536019536019536,
                    0.09768009768009768,
                    0.04884004884004884,
                    0.019536019536019536,
                    0.009768009768009768,
                    0.004884004884004884,
                    0.0019536019536019536,
                    0.0009768009768009768},

                // modeX2N
                new double[] {
                    0.009768009768009768,
                    0.004884004884004884,
                    0.002442002442002442,
                    0.0009768009768009768,
                    0.0004884004884004884},
                // modeX10N
                new double[] {
                    0.04884004884004884,
                    0.02442002442002442,
                    0.009768009768009768,
                    0.004884004884004884},
                // modeX20N
                new double[] {
                    0.4884004884004884,
                    0.2442002442002442,
                    0.09768009768009768,
                    0.04884004884004884},

                // VarIcoilPrimSlopes
                new double[] {
                    0.04884004884004884,
                    0.02442002442002442,
                    0.009768009768009768,
                    0.004884004884004884,
                    0.002442002442002442}
            };
            // Offsets pair entry for entry with CalibSlopes, so an index valid in one row is valid
            // in the other.
            CalibOffsets = new double[][] {
                // modeX2
                new double[] {
                    -20d,
                    -10d,
                    -5d,
                    -2d,
                    -1d,
                    -0.5,
                    -0.2,
                    -0.1},
                // modeX10
                new double[] {
                    -200d,
                    -100d,
                    -50d,
                    -20d,
                    -10d,
                    -5d,
                    -2d,
                    -1d},
                // modeX20
                new double[] {
                    -400d,
                    -200d,
                    -100d,
                    -40d,
                    -20d,
                    -10d,
                    -4d,
                    -2d},

                // modeX2N
                new double[] {
                    -20d,
                    -10d,
                    -5d,
                    -2d,
                    -1d},
                // modeX10N
                new double[] {
                    -100d,
                    -50d,
                    -20d,
                    -10d},
                // modeX20N
                new double[] {
                    -1000d,
                    -500d,
                    -200d,
                    -100d},

                // varIcoilPrimOffsets
                new double[] {
                    -100d,
                    -50d,
                    -20d,
                    -10d,
                    -5d}
            };
            // All four channels start on row 0, index 0 and keep it until a signal-change event
            // arrives.
            CalibSlopeA = CalibSlopes[0][0];
            CalibSlopeB = CalibSlopes[0][0];
            CalibSlopeC = CalibSlopes[0][0];
            CalibSlopeD = CalibSlopes[0][0];
            CalibOffsetA = CalibOffsets[0][0];
            CalibOffsetB = CalibOffsets[0][0];
            CalibOffsetC = CalibOffsets[0][0];
            CalibOffsetD = CalibOffsets[0][0];
            // Range codes sent to the device for each [mode][index]. Example: row 3, index 0 gives
            // code 4, and row 6, index 4 gives code 6.
            VoltRanges = new int[][] {
                new int[] {1, 2, 3, 4, 5, 6, 7, 8},
                new int[] {1, 2, 3, 4, 5, 6, 7, 8},
                new int[] {1, 2, 3, 4, 5, 6, 7, 8},
                new int[] {4, 5, 6, 7, 8},
                new int[] {5, 6, 7, 8},
                new int[] {5, 6, 7, 8},
                new int[] {2, 3, 4, 5, 6}
            };
            // Cached as code 1 without any device call, so a later selection that also maps to 1
            // sends no SetIoVoltageRange call.
            VoltRangeA = VoltRanges[0][0];
            VoltRangeB = VoltRanges[0][0];
            VoltRangeC = VoltRanges[0][0];
            VoltRangeD = VoltRanges[0][0];

            // The IoManager handlers are attached before TimerDevice starts, so the first device
            // check already has a listener.
            IoManager = new IoManager();
            IoManager.DeviceChecked += new DeviceCheckedEventHandler(IoManager_DeviceChecked);
            IoManager.IoDataReceived += new IoDataReceivedEventHandler(IoManager_IoDataReceived);
            IoManager.IoCancelled += new IoCancelledEventHandler(IoManager_IoCancelled);
            // Interval is in milliseconds, so a device check is requested every 2 seconds while
            // this timer runs.
            TimerDevice.Interval = 2000;
            TimerDevice.Tick += new EventHandler(TimerDevice_Tick);
            TimerDevice.Start();
            // No Interval is set here. The slow-variable time handler sets it; until then the
            // Windows Forms default of 100 ms applies.
            TimerSlowVar.Tick += new EventHandler(TimerSlowVar_Tick);

            // The static EventManager events keep delegates to this instance, and nothing in this
            // class removes them.
            EventManager.MainMenuModesClick += new EventHandler(EventManager_MainMenuModesClick);
            EventManager.MainMenuAutomotiveClick += new EventHandler(EventManager_MainMenuAutomotiveClick);
            EventManager.MainMenuDemoClick += new EventHandler(EventManager_MainMenuDemoClick);
            EventManager.PanelControlOscilloscopeActiveChanged += new ActiveChangedEventHandler(EventManager_PanelControlOscilloscopeActiveChanged);
            EventManager.PanelControlOscilloscopeCouplingChanged += new CouplingChangedEventHandler(EventManager_PanelControlOscilloscopeCouplingChanged);
            EventManager.PanelControlOscilloscopeSignalChanged += new SignalChangedEventHandler(EventManager_PanelControlOscilloscopeSignalChanged);
            EventManager.PanelControlOscilloscopeTimeChanged += new TimeChangedEventHandler(EventManager_PanelControlOscilloscopeTimeChanged);
            EventManager.PanelControlOscilloscopeSynchroChanged += new SynchroChangedEventHandler(EventManager_PanelControlOscilloscopeSynchroChanged);
            EventManager.PanelControlStreamCouplingChanged += new CouplingChangedEventHandler(EventManager_PanelControlStreamCouplingChanged);
            EventManager.PanelControlStreamSignalChanged += new SignalChangedEventHandler(EventManager_PanelControlStreamSignalChanged);
            EventManager.PanelControlStreamTimeChanged += new TimeChangedEventHandler(EventManager_PanelControlStreamTimeChanged);
            EventManager.PanelControlSlowVariableActiveChanged += new ActiveChangedEventHandler(EventManager_PanelControlSlowVariableActiveChanged);
            EventManager.PanelControlSlowVariableCouplingChanged += new CouplingChangedEventHandler(EventManager_PanelControlSlowVariableCouplingChanged);
            EventManager.PanelControlSlowVariableSignalChanged += new SignalChangedEventHandler(EventManager_PanelControlSlowVariableSignalChanged);
            EventManager.PanelControlSlowVariableTimeChanged += new TimeChangedEventHandler(EventManager_PanelControlSlowVariableTimeChanged);
            EventManager.PanelControlMultimeterSignalChanged += new SignalChangedEventHandler(EventManager_PanelControlMultimeterSignalChanged);
            EventManager.PanelControlMultimeterTimeChanged += new TimeChangedEventHandler(EventManager_PanelControlMultimeterTimeChanged);
            EventManager.PanelControlSparkscopeActiveChanged += new ActiveChangedEventHandler(EventManager_PanelControlSparkscopeActiveChanged);
            EventManager.PanelControlSparkscopeCouplingChanged += new CouplingChangedEventHandler(EventManager_PanelControlSparkscopeCouplingChanged);
            EventManager.PanelControlSparkscopeSignalChanged += new SignalChangedEventHandler(EventManager_PanelControlSparkscopeSignalChanged);
            EventManager.PanelControlSparkscopeSynchroChanged += new SynchroChangedEventHandler(EventManager_PanelControlSparkscopeSynchroChanged);
            EventManager.PanelControlSparkscopeTimeChanged += new TimeChangedEventHandler(EventManager_PanelControlSparkscopeTimeChanged);
            EventManager.PanelControlDistributorSignalChanged += new SignalChangedEventHandler(EventManager_PanelControlDistributorSignalChanged);
            EventManager.PanelControlDistributorSynchroChanged += new SynchroChangedEventHandler(EventManager_PanelControlDistributorSynchroChanged);
            EventManager.PanelControlDistributorTimeChanged += new TimeChangedEventHandler(EventManager_PanelControlDistributorTimeChanged);
            EventManager.PanelControlWastedSparkSignalChanged += new SignalChangedEventHandler(EventManager_PanelControlWastedSparkSignalChanged);
            EventManager.PanelControlWastedSparkSynchroChanged += new SynchroChangedEventHandler(EventManager_PanelControlWastedSparkSynchroChanged);
            EventManager.PanelControlWastedSparkTimeChanged += new TimeChangedEventHandler(EventManager_PanelControlWastedSparkTimeChanged);
            EventManager.PanelControlCoilOnPlugSignalChanged += new SignalChangedEventHandler(EventManager_PanelControlCoilOnPlugSignalChanged);
            EventManager.PanelControlCoilOnPlugSynchroChanged += new SynchroChangedEventHandler(EventManager_PanelControlCoilOnPlugSynchroChanged);
            EventManager.PanelControlCoilOnPlugTimeChanged += new TimeChangedEventHandler(EventManager_PanelControlCoilOnPlugTimeChanged);
            EventManager.PanelGraphicsOscilloscopeTriggerChanged += new TriggerChangedEventHandler(EventManager_PanelGraphicsOscilloscopeTriggerChanged);
            EventManager.PanelGraphicsSparkscopeTriggerChanged += new TriggerChangedEventHandler(EventManager_PanelGraphicsSparkscopeTriggerChanged);
            EventManager.PanelGraphicsDistributorTriggerChanged += new TriggerChangedEventHandler(EventManager_PanelGraphicsDistributorTriggerChanged);
            EventManager.PanelGraphicsWastedSparkTriggerChanged += new TriggerChangedEventHandler(EventManager_PanelGraphicsWastedSparkTriggerChanged);
            EventManager.PanelGraphicsCoilOnPlugTriggerChanged += new TriggerChangedEventHandler(EventManager_PanelGraphicsCoilOnPlugTriggerChanged);
            EventManager.PanelToolsOscilloscopeStartStopClick += new StartStopClickEventHandler(EventManager_PanelToolsOscilloscopeStartStopClick);
            EventManager.PanelToolsOscilloscopeUndoRedoClick += new UndoRedoClickEventHandler(EventManager_PanelToolsOscilloscopeUndoRedoClick);
            EventManager.PanelToolsStreamStartStopClick += new StartStopClickEventHandler(EventManager_PanelToolsStreamStartStopClick);
            EventManager.PanelToolsStreamUndoRedoClick += new UndoRedoClickEventHandler(EventManager_PanelToolsStreamUndoRedoClick);
            EventManager.PanelToolsSlowVariableStartStopClick += new StartStopClickEventHandler(EventManager_PanelToolsSlowVariableStartStopClick);
            EventManager.PanelToolsMultimeterStartStopClick += new StartStopClickEventHandler(EventManager_PanelToolsMultimeterStartStopClick);
            EventManager.PanelToolsSparkscopeStartStopClick += new StartStopClickEventHandler(EventManager_PanelToolsSparkscopeStartStopClick);
            EventManager.PanelToolsSparkscopeUndoRedoClick += new UndoRedoClickEventHandler(EventManager_PanelToolsSparkscopeUndoRedoClick);
            EventManager.PanelToolsDistributorStartStopClick += new StartStopClickEventHandler(EventManager_PanelToolsDistributorStartStopClick);
            EventManager.PanelToolsDistributorUndoRedoClick += new UndoRedoClickEventHandler(EventManager_PanelToolsDistributorUndoRedoClick);
            EventManager.PanelToolsWastedSparkStartStopClick += new StartStopClickEventHandler(EventManager_PanelToolsWastedSparkStartStopClick);
            EventManager.PanelToolsWastedSparkUndoRedoClick += new UndoRedoClickEventHandler(EventManager_PanelToolsWastedSparkUndoRedoClick);
            EventManager.PanelToolsCoilOnPlugStartStopClick += new StartStopClickEventHandler(EventManager_PanelToolsCoilOnPlugStartStopClick);
            EventManager.PanelToolsCoilOnPlugUndoRedoClick += new UndoRedoClickEventHandler(EventManager_PanelToolsCoilOnPlugUndoRedoClick);
        }

        // Event: "Measurement start"
        public event EventHandler MeasurementStart;
        // Metod raise event "Measurement start"
        private void OnMeasurementStart() {
            // Each OnX method raises its event only when a handler is attached. Handlers run
            // synchronously, so a slow subscriber holds up the code that raised the event.
            if (MeasurementStart != null) {
                MeasurementStart(this, EventArgs.Empty);
            }
        }
        // Event: "Measurement stop"
        public event EventHandler MeasurementStop;
        // Metod raise event "Measurement stop"
        private void OnMeasurementStop() {
            if (MeasurementStop != null) {
                MeasurementStop(this, EventArgs.Empty);
            }
        }
        // Event: "Measurement fail"
        public event EventHandler MeasurementFail;
        // Metod raise event "Measurement fail"
        private void OnMeasurementFail() {
            if (MeasurementFail != null) {
                MeasurementFail(this, EventArgs.Empty);
            }
        }
        // Event: "Measurement data"
        public event MeasurementDataEventHandler MeasurementData;
        // Metod raise event "Measurement data"
        private void OnMeasurementData(MeasurementDataEventArgs e) {
            // The args carry either a freshly converted packet or a stored one replayed by an
            // Undo/Redo handler.
            if (MeasurementData != null) {
                MeasurementData(this, e);
            }
        }
        // Event: "DeviceChanged"
        public event DeviceChangedEventHandler DeviceChanged;
        // Metod raise event "DeviceChanged"
        private void OnDeviceChanged(DeviceChangedEventArgs e) {
            if (DeviceChanged != null) {
                DeviceChanged(this, e);
            }
        }
        private double Mean(double[] Vector) {
            // Arithmetic mean. An empty array gives 0.0 / 0, which is NaN for double.
            double Mean = 0;
            for (int i = 0; i < Vector.Length; i++) {
                Mean += Vector[i];
            }
            Mean /= Vector.Length;
            return Mean;
        }
        private void TimerDevice_Tick(Object sender, EventArgs e) {
            // Any exception from the request is discarded, and the timer keeps ticking.
            try {
                IoManager.RequestDeviceCheck();
            } catch {
            }
        }
        private void TimerSlowVar_Tick(Object sender, EventArgs e) {
            // Only raises the flag; the next SlowVariable data event does the conversion and
            // publishing.
            IsSlowVarReadyToSend = true;
        }
        private void IoManager_DeviceChecked(Object sender, DeviceCheckedEventArgs e) {
            // The top 16 bits of the device number are read as a version. The order of tests
            // matters: 0 is checked first because version 0 would otherwise pass the %4 test, and
            // the exact demo value is matched before the version rules. Examples: version 2 or 6
            // gives Device2Ch, 4 or 8 gives Device4Ch, and an odd version gives None. A non-zero
            // number whose top 16 bits are 0 has version 0 and is reported as Device4Ch.
            ulong deviceNumber = e.DeviceNumber;
            ushort version = (UInt16)(deviceNumber >> 48);
            DeviceStatus newStatus;
            if (deviceNumber == 0UL) {
                newStatus = DeviceStatus.None;
            }
            else if (deviceNumber == 0x0123456789ABCDEFUL) {
                newStatus = DeviceStatus.DeviceDemo;
            }
            else if ((version % 2 == 0) && (version % 4) != 0) {
                newStatus = DeviceStatus.Device2Ch;
            }
            else if (version % 4 == 0) {
                newStatus = DeviceStatus.Device4Ch;
            }
            else {
                newStatus = DeviceStatus.None;
            }
            // An unchanged status raises nothing, so polling every 2 seconds produces events only
            // on transitions.
            if (newStatus != DeviceStatus) {
                DeviceStatus = newStatus;
                // Raised twice: the panels that the first raise attaches ignored it while they were
                // detached, and take the new status from the second.
                OnDeviceChanged(new DeviceChangedEventArgs(DeviceStatus, deviceNumber));
                OnDeviceChanged(new DeviceChangedEventArgs(DeviceStatus, deviceNumber));
            }
        }
        private void IoManager_IoDataReceived(Object sender, IoDataReceivedEventArgs e) {
            // In Single synchro mode the acquisition is cancelled when the first data set arrives.
            // That set is still converted and published by the code below.
            if (IoManager.GetIoSynchroMode() == SynchroMode.Single) {
                IoManager.IoCancel();
            }
            // Case : slow variable
            if (WorkingMode == WorkingMode.SlowVariable) {
                // Data sets that arrive between timer ticks are dropped without conversion.
                if (IsSlowVarReadyToSend) {
                    IsSlowVarReadyToSend = false;
                    // All four arrays are sized from DataA, so DataB to DataD must be at least as
                    // long.
                    double[] voltsA = new double[e.DataA.Length];
                    double[] voltsB = new double[e.DataA.Length];
                    double[] voltsC = new double[e.DataA.Length];
                    double[] voltsD = new double[e.DataA.Length];
                    for (int i = 0; i < e.DataA.Length; i++) {
                        voltsA[i] = CalibSlopeA * e.DataA[i] + CalibOffsetA;
                        voltsB[i] = CalibSlopeB * e.DataB[i] + CalibOffsetB;
                        voltsC[i] = CalibSlopeC * e.DataC[i] + CalibOffsetC;
                        voltsD[i] = CalibSlopeD * e.DataD[i] + CalibOffsetD;
                    }
                    // Print means only
                    voltsA[0] = Mean(voltsA);
                    // Element 0 of each array is replaced by the mean of the whole array, computed
                    // before the overwrite. The other samples go out unchanged. Example: samples
                    // 1, 2, 3 become 2, 2, 3.
                    voltsB[0] = Mean(voltsB);
                    voltsC[0] = Mean(voltsC);
                    voltsD[0] = Mean(voltsD);
                    // Only published packets are counted. On the 500th the acquisition is
                    // cancelled, but that packet is still sent below.
                    SlowVarCounter++;
                    if (SlowVarCounter == 500) {
                        IoManager.IoCancel();
                    }
                    // The device offsets are passed through raw here, while Multimeter mode
                    // converts them to volts.
                    SignalPacket newPacket = new SignalPacket(e.IsValid, TimeIndex, voltsA, voltsB, voltsC, voltsD, e.OffsetA, e.OffsetB, e.OffsetC, e.OffsetD, e.RPM, e.IsRearranged);
                    OnMeasurementData(new MeasurementDataEventArgs(newPacket));
                }
            }
            else
            if (WorkingMode == WorkingMode.Stream) {
                // Calibration
                double[] voltsA = new double[e.DataA.Length];
                double[] voltsB = new double[e.DataA.Length];
                double[] voltsC = new double[e.DataA.Length];
                double[] voltsD = new double[e.DataA.Length];
                // Same per-sample calibration as the other modes, using whatever slope and offset
                // the last signal event set.
                for (int i = 0; i < e.DataA.Length; i++) {
                    voltsA[i] = CalibSlopeA * e.DataA[i] + CalibOffsetA;
                    voltsB[i] = CalibSlopeB * e.DataB[i] + CalibOffsetB;
                    voltsC[i] = CalibSlopeC * e.DataC[i] + CalibOffsetC;
                    voltsD[i] = CalibSlopeD * e.DataD[i] + CalibOffsetD;
                }
                // Create a new packet with processed data
                SignalPacket newPacket = new SignalPacket(e.IsValid, TimeIndex, voltsA, voltsB, voltsC, voltsD, e.OffsetA, e.OffsetB, e.OffsetC, e.OffsetD, e.RPM, e.IsRearranged);
                // Chunks are joined into 1000-sample blocks held in StreamPacket. Overflow
                // example: StreamIndex 900 and a 250-sample chunk give 1150 > 1000. The full block
                // gets the 900 held samples plus chunk samples 0..99. Samples 100..249, 150 in
                // all, start the next block, and StreamIndex becomes 150.
                if (StreamIndex + voltsA.Length > 1000) {
                    // Overflow 
                    double[] v_A_1 = new double[1000];
                    double[] v_B_1 = new double[1000];
                    double[] v_C_1 = new double[1000];
                    double[] v_D_1 = new double[1000];
                    // The remainder length is StreamIndex + chunk length - 1000. Because this
                    // branch requires the sum to exceed 1000, it is at least 1.
                    double[] v_A_2 = new double[StreamIndex + voltsA.Length - 1000];
                    double[] v_B_2 = new double[StreamIndex + voltsA.Length - 1000];
                    double[] v_C_2 = new double[StreamIndex + voltsA.Length - 1000];
                    double[] v_D_2 = new double[StreamIndex + voltsA.Length - 1000];
                    for (int i = 0; i < StreamIndex; i++) {
                        v_A_1[i] = StreamPacket.DataA[i];
                        v_B_1[i] = StreamPacket.DataB[i];
                        v_C_1[i] = StreamPacket.DataC[i];
                        v_D_1[i] = StreamPacket.DataD[i];
                    }
                    for (int i = StreamIndex; i < v_A_1.Length; i++) {
                        v_A_1[i] = voltsA[i - StreamIndex];
                        v_B_1[i] = voltsB[i - StreamIndex];
                        v_C_1[i] = voltsC[i - StreamIndex];
                        v_D_1[i] = voltsD[i - StreamIndex];
                    }
                    for (int i = 0; i < v_A_2.Length; i++) {
                        // The offset 1000 - StreamIndex skips the chunk samples already used to
                        // finish the full block.
                        v_A_2[i] = voltsA[i + 1000 - StreamIndex];
                        v_B_2[i] = voltsB[i + 1000 - StreamIndex];
                        v_C_2[i] = voltsC[i + 1000 - StreamIndex];
                        v_D_2[i] = voltsD[i + 1000 - StreamIndex];
                    }
                    SignalPacket End1Packet = new SignalPacket(e.IsValid, TimeIndex, v_A_1, v_B_1, v_C_1, v_D_1, e.OffsetA, e.OffsetB, e.OffsetC, e.OffsetD, e.RPM, e.IsRearranged);
                    // Completed blocks are stored here and in the exact-fit case below. A shorter
                    // final block is stored only when the run is cancelled.
                    BufferStream.AddPacket(End1Packet);
                    StreamIndex = v_A_2.Length;
                    StreamPacket = new SignalPacket(e.IsValid, TimeIndex, v_A_2, v_B_2, v_C_2, v_D_2, e.OffsetA, e.OffsetB, e.OffsetC, e.OffsetD, e.RPM, e.IsRearranged);
                }
                else {
                    // Concatenate packets
                    double[] v_A_report = new double[StreamIndex + voltsA.Length];
                    double[] v_B_report = new double[StreamIndex + voltsA.Length];
                    double[] v_C_report = new double[StreamIndex + voltsA.Length];
                    double[] v_D_report = new double[StreamIndex + voltsA.Length];
                    for (int i = 0; i < StreamIndex; i++) {
                        v_A_report[i] = StreamPacket.DataA[i];
                        v_B_report[i] = StreamPacket.DataB[i];
                        v_C_report[i] = StreamPacket.DataC[i];
                        v_D_report[i] = StreamPacket.DataD[i];
                    }
                    for (int i = 0; i < voltsA.Length; i++) {
                        v_A_report[i + StreamIndex] = voltsA[i];
                        v_B_report[i + StreamIndex] = voltsB[i];
                        v_C_report[i + StreamIndex] = voltsC[i];
                        v_D_report[i + StreamIndex] = voltsD[i];
                    }
                    StreamPacket = new SignalPacket(e.IsValid, TimeIndex, v_A_report, v_B_report, v_C_report, v_D_report, e.OffsetA, e.OffsetB, e.OffsetC, e.OffsetD, e.RPM, e.IsRearranged);
                    StreamIndex += voltsA.Length;
                    // Exact fill: the block is stored and the count restarts. StreamPacket is left
                    // as it is; its content is ignored next time because StreamIndex is 0.
                    if (StreamIndex == 1000) {
                        StreamIndex = 0;
                        BufferStream.AddPacket(StreamPacket);
                    }
                }
                // Subscribers receive only the current chunk, not the accumulated block.
                OnMeasurementData(new MeasurementDataEventArgs(newPacket));
            }
            else
            if (WorkingMode == WorkingMode.Multimeter) {
                // Calibration
                double[] voltsA = new double[e.DataA.Length];
                // StreamIndex is shared with Stream mode, and only the Stream start click sets it
                // back to 0. Multimeter assembly therefore continues from the count left by any
                // earlier run.
                double[] voltsB = new double[e.DataA.Length];
                double[] voltsC = new double[e.DataA.Length];
                double[] voltsD = new double[e.DataA.Length];
                for (int i = 0; i < e.DataA.Length; i++) {
                    voltsA[i] = CalibSlopeA * e.DataA[i] + CalibOffsetA;
                    voltsB[i] = CalibSlopeB * e.DataB[i] + CalibOffsetB;
                    voltsC[i] = CalibSlopeC * e.DataC[i] + CalibOffsetC;
                    voltsD[i] = CalibSlopeD * e.DataD[i] + CalibOffsetD;
                }
                // Unlike the other branches, the offsets reported by the device are converted with
                // the same slope and offset as the samples. The out-of-range flags OorA to OorD go
                // into a different SignalPacket constructor.
                double oA = CalibSlopeA * e.OffsetA + CalibOffsetA;
                double oB = CalibSlopeB * e.OffsetB + CalibOffsetB;
                double oC = CalibSlopeC * e.OffsetC + CalibOffsetC;
                double oD = CalibSlopeD * e.OffsetD + CalibOffsetD;
                // Create a new packet with processed data
                SignalPacket newPacket = new SignalPacket(e.IsValid, TimeIndex, voltsA, voltsB, voltsC, voltsD, oA, oB, oC, oD,
                    e.OorA, e.OorB, e.OorC, e.OorD, e.RPM, e.IsRearranged);
                // Same block assembly as Stream mode, with the same arithmetic, but completed
                // blocks are not stored in any buffer. StreamPacket holds only the running block.
                if (StreamIndex + voltsA.Length > 1000) {
                    // Overflow 
                    double[] v_A_1 = new double[1000];
                    double[] v_B_1 = new double[1000];
                    double[] v_C_1 = new double[1000];
                    double[] v_D_1 = new double[1000];
                    double[] v_A_2 = new double[StreamIndex + voltsA.Length - 1000];
                    double[] v_B_2 = new double[StreamIndex + voltsA.Length - 1000];
                    double[] v_C_2 = new double[StreamIndex + voltsA.Length - 1000];
                    double[] v_D_2 = new double[StreamIndex + voltsA.Length - 1000];
                    for (int i = 0; i < StreamIndex; i++) {
                        v_A_1[i] = StreamPacket.DataA[i];
                        v_B_1[i] = StreamPacket.DataB[i];
                        v_C_1[i] = StreamPacket.DataC[i];
                        v_D_1[i] = StreamPacket.DataD[i];
                    }
                    for (int i = StreamIndex; i < v_A_1.Length; i++) {
                        v_A_1[i] = voltsA[i - StreamIndex];
                        v_B_1[i] = voltsB[i - StreamIndex];
                        v_C_1[i] = voltsC[i - StreamIndex];
                        v_D_1[i] = voltsD[i - StreamIndex];
                    }
                    for (int i = 0; i < v_A_2.Length; i++) {
                        v_A_2[i] = voltsA[i + 1000 - StreamIndex];
                        v_B_2[i] = voltsB[i + 1000 - StreamIndex];
                        v_C_2[i] = voltsC[i + 1000 - StreamIndex];
                        v_D_2[i] = voltsD[i + 1000 - StreamIndex];
                    }
                    StreamIndex = v_A_2.Length;
                    StreamPacket = new SignalPacket(e.IsValid, TimeIndex, v_A_2, v_B_2, v_C_2, v_D_2, oA, oB, oC, oD, e.OorA, e.OorB, e.OorC, e.OorD, e.RPM, e.IsRearranged);
                }
                else {
                    // Concatenate packets
                    double[] v_A_report = new double[StreamIndex + voltsA.Length];
                    double[] v_B_report = new double[StreamIndex + voltsA.Length];
                    double[] v_C_report = new double[StreamIndex + voltsA.Length];
                    double[] v_D_report = new double[StreamIndex + voltsA.Length];
                    for (int i = 0; i < StreamIndex; i++) {
                        v_A_report[i] = StreamPacket.DataA[i];
                        v_B_report[i] = StreamPacket.DataB[i];
                        v_C_report[i] = StreamPacket.DataC[i];
                        v_D_report[i] = StreamPacket.DataD[i];
                    }
                    for (int i = 0; i < voltsA.Length; i++) {
                        v_A_report[i + StreamIndex] = voltsA[i];
                        v_B_report[i + StreamIndex] = voltsB[i];
                        v_C_report[i + StreamIndex] = voltsC[i];
                        v_D_report[i + StreamIndex] = voltsD[i];
                    }
                    StreamPacket = new SignalPacket(e.IsValid, TimeIndex, v_A_report, v_B_report, v_C_report, v_D_report, oA, oB, oC, oD, e.OorA, e.OorB, e.OorC, e.OorD, e.RPM, e.IsRearranged);
                    StreamIndex += voltsA.Length;
                    // Reaching exactly 1000 only restarts the count; nothing is stored.
                    if (StreamIndex == 1000) {
                        StreamIndex = 0;
                    }
                }
                OnMeasurementData(new MeasurementDataEventArgs(newPacket));
            }
            else {
                // Signal calibration for oscilloscope mode, sparkscope mode
                double[] voltsA = new double[e.DataA.Length];
                // Remaining modes: Oscilloscope, Sparkscope, Distributor and both ignition modes.
                // Each data event becomes one packet.
                double[] voltsB = new double[e.DataA.Length];
                double[] voltsC = new double[e.DataA.Length];
                double[] voltsD = new double[e.DataA.Length];
                for (int i = 0; i < e.DataA.Length; i++) {
                    voltsA[i] = CalibSlopeA * e.DataA[i] + CalibOffsetA;
                    voltsB[i] = CalibSlopeB * e.DataB[i] + CalibOffsetB;
                    voltsC[i] = CalibSlopeC * e.DataC[i] + CalibOffsetC;
                    voltsD[i] = CalibSlopeD * e.DataD[i] + CalibOffsetD;
                }
                SignalPacket newPacket = new SignalPacket(e.IsValid, TimeIndex, voltsA, voltsB, voltsC, voltsD,
                    e.OffsetA, e.OffsetB, e.OffsetC, e.OffsetD, e.RPM, e.IsRearranged);
                // Each packet goes into its mode's history before it is published, so Undo/Redo
                // can replay it. A mode with no case here is published but not stored.
                switch (WorkingMode) {
                case WorkingMode.Oscilloscope:
                    BufferOscilloscope.AddPacket(newPacket);
                    break;
                case WorkingMode.Sparkscope:
                    BufferSparkscope.AddPacket(newPacket);
                    break;
                case WorkingMode.Distributor:
                    BufferDistributor.AddPacket(newPacket);
                    break;
                case WorkingMode.DIS_WastedSpark:
                    BufferWastedSpark.AddPacket(newPacket);
                    break;
                case WorkingMode.DI_CoilOnPlug:
                    BufferCoilOnPlug.AddPacket(newPacket);
                    break;
                }
                OnMeasurementData(new MeasurementDataEventArgs(newPacket));
            }
        }
        private void IoManager_IoCancelled(Object sender, IoCancelledEventArgs e) {
            // Error takes precedence over Cancelled: a failed run raises only MeasurementFail. A
            // run that ends with neither set raises no event, but still resets the timers below.
            if (e.Error != null) {
                OnMeasurementFail();
            }
            else
            if (e.Cancelled) {
                if (WorkingMode == WorkingMode.Stream) {
                    // Stores the partial Stream block so the last, shorter block is also available
                    // to Undo/Redo. If StreamPacket is null at that point, a null is stored.
                    BufferStream.AddPacket(StreamPacket);
                }
                OnMeasurementStop();
            }
            // Device polling resumes and slow-variable pacing stops, however the run ended.
            TimerDevice.Start();
            TimerSlowVar.Stop();
        }
        #region Event handlers
        private void EventManager_MainMenuModesClick(Object sender, EventArgs e) {
            // Dispatches on the menu item's Name. A sender that is not a ToolStripMenuItem, or an
            // unlisted name, changes nothing. The WorkingMode field and IoManager are updated
            // together, so data handling matches the mode the device was set to.
            ToolStripMenuItem tool = sender as ToolStripMenuItem;
            if (tool != null) {
                switch (tool.Name) {
                case "miModesOscilloscope":
                    WorkingMode = WorkingMode.Oscilloscope;
                    IoManager.SetIoWorkingMode(WorkingMode.Oscilloscope);
                    break;
                case "miModesStream":
                    WorkingMode = WorkingMode.Stream;
                    IoManager.SetIoWorkingMode(WorkingMode.Stream);
                    // Channel mask chosen from the application's modification: 3 enables A and B,
                    // 15 enables all four. Any other modification sends no channel mode.
                    switch (AppMainForm.AppModification) {
                    case Modification.Modification2Ch:
                        IoManager.SetIoChannelMode(3);
                        break;
                    case Modification.Modification4Ch:
                        IoManager.SetIoChannelMode(15);
                        break;
                    }
                    break;
                case "miModesSlowVariable":
                    WorkingMode = WorkingMode.SlowVariable;
                    IoManager.SetIoWorkingMode(WorkingMode.SlowVariable);
                    break;
                case "miModesMultimeter":
                    WorkingMode = WorkingMode.Multimeter;
                    IoManager.SetIoWorkingMode(WorkingMode.Multimeter);
                    switch (AppMainForm.AppModification) {
                    case Modification.Modification2Ch:
                        IoManager.SetIoChannelMode(3);
                        break;
                    case Modification.Modification4Ch:
                        IoManager.SetIoChannelMode(15);
                        break;
                    }
                    // Multimeter forces coupling code 0 on all channels; the coupling handlers use
                    // 0 for DC.
                    IoManager.SetIoCouplingA(0);
                    IoManager.SetIoCouplingB(0);
                    IoManager.SetIoCouplingC(0);
                    IoManager.SetIoCouplingD(0);
                    break;
                }
            }
        }
        private void EventManager_MainMenuAutomotiveClick(Object sender, EventArgs e) {
            // Sparkscope keeps the current channel mask and coupling. The other three automotive
            // modes force mask 3 (channels A and B) and coupling 0 on all four channels.
            ToolStripMenuItem tool = sender as ToolStripMenuItem;
            if (tool != null) {
                switch (tool.Name) {
                case "miAutomotiveSparkscope":
                    WorkingMode = WorkingMode.Sparkscope;
                    IoManager.SetIoWorkingMode(WorkingMode.Sparkscope);
                    break;
                case "miAutomotiveDistributor":
                    WorkingMode = WorkingMode.Distributor;
                    IoManager.SetIoWorkingMode(WorkingMode.Distributor);
                    IoManager.SetIoChannelMode(3);
                    IoManager.SetIoCouplingA(0);
                    IoManager.SetIoCouplingB(0);
                    IoManager.SetIoCouplingC(0);
                    IoManager.SetIoCouplingD(0);
                    break;
                case "miAutomotiveDIS_WS":
                    WorkingMode = WorkingMode.DIS_WastedSpark;
                    IoManager.SetIoWorkingMode(WorkingMode.DIS_WastedSpark);
                    IoManager.SetIoChannelMode(3);
                    IoManager.SetIoCouplingA(0);
                    IoManager.SetIoCouplingB(0);
                    IoManager.SetIoCouplingC(0);
                    IoManager.SetIoCouplingD(0);
                    break;
                case "miAutomotiveDI_COP":
                    WorkingMode = WorkingMode.DI_CoilOnPlug;
                    IoManager.SetIoWorkingMode(WorkingMode.DI_CoilOnPlug);
                    IoManager.SetIoChannelMode(3);
                    IoManager.SetIoCouplingA(0);
                    IoManager.SetIoCouplingB(0);
                    IoManager.SetIoCouplingC(0);
                    IoManager.SetIoCouplingD(0);
                    break;
                }
            }
        }
        private void EventManager_MainMenuDemoClick(Object sender, EventArgs e) {
            ToolStripMenuItem tool = sender as ToolStripMenuItem;
            if (tool != null) {
                // Demo mode follows the item's Checked state. Every history buffer is cleared, so
                // Undo/Redo cannot replay packets recorded before the switch. StreamIndex and
                // StreamPacket are not touched.
                IoManager.SetDemoMode(tool.Checked);
                BufferOscilloscope.Reset();
                BufferStream.Reset();
                BufferSparkscope.Reset();
                BufferDistributor.Reset();
                BufferWastedSpark.Reset();
                BufferCoilOnPlug.Reset();
            }
        }
        // Oscilloscope mode, control panel //
        // Set active channels
        private void EventManager_PanelControlOscilloscopeActiveChanged(Object sender, ActiveChangedEventArgs e) {
            // Builds one bit per channel: A=1, B=2, C=4, D=8. Example: A and C active give 1 + 4 =
            // 5.
            int A = (e.IsActiveA == true) ? 0x01 : 0;
            int B = (e.IsActiveB == true) ? 0x02 : 0;
            int C = (e.IsActiveC == true) ? 0x04 : 0;
            int D = (e.IsActiveD == true) ? 0x08 : 0;
            IoManager.SetIoChannelMode((byte)(A + B + C + D));
        }
        // Set active coupling
        private void EventManager_PanelControlOscilloscopeCouplingChanged(Object sender, CouplingChangedEventArgs e) {
            // Coupling code 0 when DC is selected, 1 otherwise.
            IoManager.SetIoCouplingA((e.IsDC_A == true) ? (byte)0x00 : (byte)0x01);
            IoManager.SetIoCouplingB((e.IsDC_B == true) ? (byte)0x00 : (byte)0x01);
            IoManager.SetIoCouplingC((e.IsDC_C == true) ? (byte)0x00 : (byte)0x01);
            IoManager.SetIoCouplingD((e.IsDC_D == true) ? (byte)0x00 : (byte)0x01);
        }
        // Set signal modes
        private void EventManager_PanelControlOscilloscopeSignalChanged(Object sender, SignalChangedEventArgs e) {
            // Looks up each channel's slope, offset and range code by [(int)mode][index]. All
            // eight calibration fields are assigned in order before any range check, so an invalid
            // index on a later channel throws after earlier fields have changed. Example: row 1,
            // index 2 gives slope 0.02442..., offset -50 and range code 3.
            CalibSlopeA = CalibSlopes[(int)e.ModeA][e.IndexA];
            CalibSlopeB = CalibSlopes[(int)e.ModeB][e.IndexB];
            CalibSlopeC = CalibSlopes[(int)e.ModeC][e.IndexC];
            CalibSlopeD = CalibSlopes[(int)e.ModeD][e.IndexD];
            CalibOffsetA = CalibOffsets[(int)e.ModeA][e.IndexA];
            CalibOffsetB = CalibOffsets[(int)e.ModeB][e.IndexB];
            CalibOffsetC = CalibOffsets[(int)e.ModeC][e.IndexC];
            CalibOffsetD = CalibOffsets[(int)e.ModeD][e.IndexD];
            // A range command goes out only for a channel whose code differs from the cache. The
            // cache is written after the call, so a call that throws leaves the old code cached.
            if (VoltRangeA != VoltRanges[(int)e.ModeA][e.IndexA]) {
                IoManager.SetIoVoltageRangeA((byte)VoltRanges[(int)e.ModeA][e.IndexA]);
                VoltRangeA = VoltRanges[(int)e.ModeA][e.IndexA];
            }
            if (VoltRangeB != VoltRanges[(int)e.ModeB][e.IndexB]) {
                IoManager.SetIoVoltageRangeB((byte)VoltRanges[(int)e.ModeB][e.IndexB]);
                VoltRangeB = VoltRanges[(int)e.ModeB][e.IndexB];
            }
            if (VoltRangeC != VoltRanges[(int)e.ModeC][e.IndexC]) {
                IoManager.SetIoVoltageRangeC((byte)VoltRanges[(int)e.ModeC][e.IndexC]);
                VoltRangeC = VoltRanges[(int)e.ModeC][e.IndexC];
            }
            if (VoltRangeD != VoltRanges[(int)e.ModeD][e.IndexD]) {
                IoManager.SetIoVoltageRangeD((byte)VoltRanges[(int)e.ModeD][e.IndexD]);
                VoltRangeD = VoltRanges[(int)e.ModeD][e.IndexD];
            }
        }
        // Set the time range
        private void EventManager_PanelControlOscilloscopeTimeChanged(Object sender, TimeChangedEventArgs e) {
            // Device time code is the panel index plus 1; index 0 sends 1.
            TimeIndex = e.TimeIndex;
            IoManager.SetIoTimeRange((byte)(e.TimeIndex + 1));
        }
        // Setting the synchronization mode
        private void EventManager_PanelControlOscilloscopeSynchroChanged(Object sender, SynchroChangedEventArgs e) {
            // Edge code 1 when IsFront is set, 2 otherwise. Holdoff and wait fractions are scaled
            // to 0..255 with Math.Round, which rounds halves to even: 0.5 * 255 = 127.5 becomes
            // 128.
            IoManager.SetIoSynchroMode(e.Mode);
            IoManager.SetIoSynchroChannel((byte)e.Channel);
            IoManager.SetIoSynchroEdge(
                ((e.IsFrontA == true) ? (byte)0x01 : (byte)0x02),
                ((e.IsFrontB == true) ? (byte)0x01 : (byte)0x02),
                ((e.IsFrontC == true) ? (byte)0x01 : (byte)0x02),
                ((e.IsFrontD == true) ? (byte)0x01 : (byte)0x02));
            IoManager.SetIoSynchroHoldoff((byte)Math.Round(255 * e.Holdoff));
            IoManager.SetIoSynchroWait((byte)Math.Round(255 * e.Wait));
        }
        // Stream mode, control panel
        // Set active coupling
        private void EventManager_PanelControlStreamCouplingChanged(Object sender, CouplingChangedEventArgs e) {
            // Same coding as the oscilloscope panel: 0 for DC, 1 otherwise.
            IoManager.SetIoCouplingA((e.IsDC_A == true) ? (byte)0x00 : (byte)0x01);
            IoManager.SetIoCouplingB((e.IsDC_B == true) ? (byte)0x00 : (byte)0x01);
            IoManager.SetIoCouplingC((e.IsDC_C == true) ? (byte)0x00 : (byte)0x01);
            IoManager.SetIoCouplingD((e.IsDC_D == true) ? (byte)0x00 : (byte)0x01);
        }
        // Set signal modes
        private void EventManager_PanelControlStreamSignalChanged(Object sender, SignalChangedEventArgs e) {
            // Same lookup and range caching as the oscilloscope handler. Because the fields are
            // shared, this also changes scaling in every other mode.
            CalibSlopeA = CalibSlopes[(int)e.ModeA][e.IndexA];
            CalibSlopeB = CalibSlopes[(int)e.ModeB][e.IndexB];
            CalibSlopeC = CalibSlopes[(int)e.ModeC][e.IndexC];
            CalibSlopeD = CalibSlopes[(int)e.ModeD][e.IndexD];
            CalibOffsetA = CalibOffsets[(int)e.ModeA][e.IndexA];
            CalibOffsetB = CalibOffsets[(int)e.ModeB][e.IndexB];
            CalibOffsetC = CalibOffsets[(int)e.ModeC][e.IndexC];
            CalibOffsetD = CalibOffsets[(int)e.ModeD][e.IndexD];
            if (VoltRangeA != VoltRanges[(int)e.ModeA][e.IndexA]) {
                IoManager.SetIoVoltageRangeA((byte)VoltRanges[(int)e.ModeA][e.IndexA]);
                VoltRangeA = VoltRanges[(int)e.ModeA][e.IndexA];
            }
            if (VoltRangeB != VoltRanges[(int)e.ModeB][e.IndexB]) {
                IoManager.SetIoVoltageRangeB((byte)VoltRanges[(int)e.ModeB][e.IndexB]);
                VoltRangeB = VoltRanges[(int)e.ModeB][e.IndexB];
            }
            if (VoltRangeC != VoltRanges[(int)e.ModeC][e.IndexC]) {
                IoManager.SetIoVoltageRangeC((byte)VoltRanges[(int)e.ModeC][e.IndexC]);
                VoltRangeC = VoltRanges[(int)e.ModeC][e.IndexC];
            }
            if (VoltRangeD != VoltRanges[(int)e.ModeD][e.IndexD]) {
                IoManager.SetIoVoltageRangeD((byte)VoltRanges[(int)e.ModeD][e.IndexD]);
                VoltRangeD = VoltRanges[(int)e.ModeD][e.IndexD];
            }
        }
        // Set the time range
        private void EventManager_PanelControlStreamTimeChanged(Object sender, TimeChangedEventArgs e) {
            // Stream uses a separate device call with the index offset by 7; index 0 sends 7.
            TimeIndex = e.TimeIndex;
            IoManager.SetIoTimeRangeStream((byte)(e.TimeIndex + 7));
        }
        // Slow variable mode, control panel
        // Set active channels
        private void EventManager_PanelControlSlowVariableActiveChanged(Object sender, ActiveChangedEventArgs e) {
            // Same A=1, B=2, C=4, D=8 mask as the other panels.
            int A = (e.IsActiveA == true) ? 0x01 : 0;
            int B = (e.IsActiveB == true) ? 0x02 : 0;
            int C = (e.IsActiveC == true) ? 0x04 : 0;
            int D = (e.IsActiveD == true) ? 0x08 : 0;
            IoManager.SetIoChannelMode((byte)(A + B + C + D));
        }
        // Set active coupling
        private void EventManager_PanelControlSlowVariableCouplingChanged(Object sender, CouplingChangedEventArgs e) {
            IoManager.SetIoCouplingA((e.IsDC_A == true) ? (byte)0x00 : (byte)0x01);
            IoManager.SetIoCouplingB((e.IsDC_B == true) ? (byte)0x00 : (byte)0x01);
            IoManager.SetIoCouplingC((e.IsDC_C == true) ? (byte)0x00 : (byte)0x01);
            IoManager.SetIoCouplingD((e.IsDC_D == true) ? (byte)0x00 : (byte)0x01);
        }
        // Set signal modes
        private void EventManager_PanelControlSlowVariableSignalChanged(Object sender, SignalChangedEventArgs e) {
            // Same lookup and caching as the other signal handlers; the results also apply to
            // Multimeter and Stream data.
            CalibSlopeA = CalibSlopes[(int)e.ModeA][e.IndexA];
            CalibSlopeB = CalibSlopes[(int)e.ModeB][e.IndexB];
            CalibSlopeC = CalibSlopes[(int)e.ModeC][e.IndexC];
            CalibSlopeD = CalibSlopes[(int)e.ModeD][e.IndexD];
            CalibOffsetA = CalibOffsets[(int)e.ModeA][e.IndexA];
            CalibOffsetB = CalibOffsets[(int)e.ModeB][e.IndexB];
            CalibOffsetC = CalibOffsets[(int)e.ModeC][e.IndexC];
            CalibOffsetD = CalibOffsets[(int)e.ModeD][e.IndexD];
            if (VoltRangeA != VoltRanges[(int)e.ModeA][e.IndexA]) {
                IoManager.SetIoVoltageRangeA((byte)VoltRanges[(int)e.ModeA][e.IndexA]);
                VoltRangeA = VoltRanges[(int)e.ModeA][e.IndexA];
            }
            if (VoltRangeB != VoltRanges[(int)e.ModeB][e.IndexB]) {
                IoManager.SetIoVoltageRangeB((byte)VoltRanges[(int)e.ModeB][e.IndexB]);
                VoltRangeB = VoltRanges[(int)e.ModeB][e.IndexB];
            }
            if (VoltRangeC != VoltRanges[(int)e.ModeC][e.IndexC]) {
                IoManager.SetIoVoltageRangeC((byte)VoltRanges[(int)e.ModeC][e.IndexC]);
                VoltRangeC = VoltRanges[(int)e.ModeC][e.IndexC];
            }
            if (VoltRangeD != VoltRanges[(int)e.ModeD][e.IndexD]) {
                IoManager.SetIoVoltageRangeD((byte)VoltRanges[(int)e.ModeD][e.IndexD]);
                VoltRangeD = VoltRanges[(int)e.ModeD][e.IndexD];
            }
        }
        // Set the time range
        private void EventManager_PanelControlSlowVariableTimeChanged(Object sender, TimeChangedEventArgs e) {
            int tick;
            // Maps the index to the TimerSlowVar interval in milliseconds, which sets how often
            // one averaged packet is released. Index 0, and any index not listed, gives 60 ms; 7
            // gives 12000 ms. TimeIndex is not changed, so SlowVariable packets carry the index
            // set by whichever time handler ran last.
            switch (e.TimeIndex) {
            default:
                tick = 60;
                break;
            case 1:
                tick = 120;
                break;
            case 2:
                tick = 240;
                break;
            case 3:
                tick = 600;
                break;
            case 4:
                tick = 1200;
                break;
            case 5:
                tick = 2400;
                break;
            case 6:
                tick = 6000;
                break;
            case 7:
                tick = 12000;
                break;
            }
            TimerSlowVar.Interval = tick;
            // Device time code is 14 for indexes below 3, negatives included, and 16 from 3
            // upward.
            if (e.TimeIndex < 3) {
                IoManager.SetIoTimeRange(14);
            }
            else {
                IoManager.SetIoTimeRange(16);
            }
        }
        // Multimeter mode, control panel
        // Set signal modes
        private void EventManager_PanelControlMultimeterSignalChanged(Object sender, SignalChangedEventArgs e) {
            // Same lookup and caching as the other signal handlers; Multimeter also applies these
            // values to the device offsets.
            CalibSlopeA = CalibSlopes[(int)e.ModeA][e.IndexA];
            CalibSlopeB = CalibSlopes[(int)e.ModeB][e.IndexB];
            CalibSlopeC = CalibSlopes[(int)e.ModeC][e.IndexC];
            CalibSlopeD = CalibSlopes[(int)e.ModeD][e.IndexD];
            CalibOffsetA = CalibOffsets[(int)e.ModeA][e.IndexA];
            CalibOffsetB = CalibOffsets[(int)e.ModeB][e.IndexB];
            CalibOffsetC = CalibOffsets[(int)e.ModeC][e.IndexC];
            CalibOffsetD = CalibOffsets[(int)e.ModeD][e.IndexD];
            if (VoltRangeA != VoltRanges[(int)e.ModeA][e.IndexA]) {
                IoManager.SetIoVoltageRangeA((byte)VoltRanges[(int)e.ModeA][e.IndexA]);
                VoltRangeA = VoltRanges[(int)e.ModeA][e.IndexA];
            }
            if (VoltRangeB != VoltRanges[(int)e.ModeB][e.IndexB]) {
                IoManager.SetIoVoltageRangeB((byte)VoltRanges[(int)e.ModeB][e.IndexB]);
                VoltRangeB = VoltRanges[(int)e.ModeB][e.IndexB];
            }
            if (VoltRangeC != VoltRanges[(int)e.ModeC][e.IndexC]) {
                IoManager.SetIoVoltageRangeC((byte)VoltRanges[(int)e.ModeC][e.IndexC]);
                VoltRangeC = VoltRanges[(int)e.ModeC][e.IndexC];
            }
            if (VoltRangeD != VoltRanges[(int)e.ModeD][e.IndexD]) {
                IoManager.SetIoVoltageRangeD((byte)VoltRanges[(int)e.ModeD][e.IndexD]);
                VoltRangeD = VoltRanges[(int)e.ModeD][e.IndexD];
            }
        }
        // Set the time range
        private void EventManager_PanelControlMultimeterTimeChanged(Object sender, TimeChangedEventArgs e) {
            // Multimeter shares the stream time call with an offset of 9; index 2 sends 11.
            TimeIndex = e.TimeIndex;
            IoManager.SetIoTimeRangeStream((byte)(e.TimeIndex + 9));
        }
        // Sparkscope mode, control panel
        // Set active channels
        private void EventManager_PanelControlSparkscopeActiveChanged(Object sender, ActiveChangedEventArgs e) {
            // Same one-bit-per-channel mask as the oscilloscope panel.
            int A = (e.IsActiveA == true) ? 0x01 : 0;
            int B = (e.IsActiveB == true) ? 0x02 : 0;
            int C = (e.IsActiveC == true) ? 0x04 : 0;
            int D = (e.IsActiveD == true) ? 0x08 : 0;
            IoManager.SetIoChannelMode((byte)(A + B + C + D));
        }
        // Set active coupling
        private void EventManager_PanelControlSparkscopeCouplingChanged(Object sender, CouplingChangedEventArgs e) {
            IoManager.SetIoCouplingA((e.IsDC_A == true) ? (byte)0x00 : (byte)0x01);
            IoManager.SetIoCouplingB((e.IsDC_B == true) ? (byte)0x00 : (byte)0x01);
            IoManager.SetIoCouplingC((e.IsDC_C == true) ? (byte)0x00 : (byte)0x01);
            IoManager.SetIoCouplingD((e.IsDC_D == true) ? (byte)0x00 : (byte)0x01);
        }
        // Set signal modes
        private void EventManager_PanelControlSparkscopeSignalChanged(Object sender, SignalChangedEventArgs e) {
            // Same per-channel lookup and range caching as the oscilloscope handler, with all four
            // channels set independently.
            CalibSlopeA = CalibSlopes[(int)e.ModeA][e.IndexA];
            CalibSlopeB = CalibSlopes[(int)e.ModeB][e.IndexB];
            CalibSlopeC = CalibSlopes[(int)e.ModeC][e.IndexC];
            CalibSlopeD = CalibSlopes[(int)e.ModeD][e.IndexD];
            CalibOffsetA = CalibOffsets[(int)e.ModeA][e.IndexA];
            CalibOffsetB = CalibOffsets[(int)e.ModeB][e.IndexB];
            CalibOffsetC = CalibOffsets[(int)e.ModeC][e.IndexC];
            CalibOffsetD = CalibOffsets[(int)e.ModeD][e.IndexD];
            if (VoltRangeA != VoltRanges[(int)e.ModeA][e.IndexA]) {
                IoManager.SetIoVoltageRangeA((byte)VoltRanges[(int)e.ModeA][e.IndexA]);
                VoltRangeA = VoltRanges[(int)e.ModeA][e.IndexA];
            }
            if (VoltRangeB != VoltRanges[(int)e.ModeB][e.IndexB]) {
                IoManager.SetIoVoltageRangeB((byte)VoltRanges[(int)e.ModeB][e.IndexB]);
                VoltRangeB = VoltRanges[(int)e.ModeB][e.IndexB];
            }
            if (VoltRangeC != VoltRanges[(int)e.ModeC][e.IndexC]) {
                IoManager.SetIoVoltageRangeC((byte)VoltRanges[(int)e.ModeC][e.IndexC]);
                VoltRangeC = VoltRanges[(int)e.ModeC][e.IndexC];
            }
            if (VoltRangeD != VoltRanges[(int)e.ModeD][e.IndexD]) {
                IoManager.SetIoVoltageRangeD((byte)VoltRanges[(int)e.ModeD][e.IndexD]);
                VoltRangeD = VoltRanges[(int)e.ModeD][e.IndexD];
            }
        }
        // Setting the synchronization mode
        private void EventManager_PanelControlSparkscopeSynchroChanged(Object sender, SynchroChangedEventArgs e) {
            // Unlike the three ignition modes, the panel's synchro mode, channel, holdoff and wait
            // are used as given.
            IoManager.SetIoSynchroMode(e.Mode);
            IoManager.SetIoSynchroChannel((byte)e.Channel);
            IoManager.SetIoSynchroEdge(
                ((e.IsFrontA == true) ? (byte)0x01 : (byte)0x02),
                ((e.IsFrontB == true) ? (byte)0x01 : (byte)0x02),
                ((e.IsFrontC == true) ? (byte)0x01 : (byte)0x02),
                ((e.IsFrontD == true) ? (byte)0x01 : (byte)0x02));
            IoManager.SetIoSynchroHoldoff((byte)Math.Round(255 * e.Holdoff));
            IoManager.SetIoSynchroWait((byte)Math.Round(255 * e.Wait));
        }
        // Set the time range
        private void EventManager_PanelControlSparkscopeTimeChanged(Object sender, TimeChangedEventArgs e) {
            TimeIndex = e.TimeIndex;
            // Time code is the index plus 10, as in the three ignition modes; index 0 sends 10.
            IoManager.SetIoTimeRange((byte)(e.TimeIndex + 10));
        }
        // Distributor mode, control panel
        // Set signal modes
        private void EventManager_PanelControlDistributorSignalChanged(Object sender, SignalChangedEventArgs e) {
            // Channel A's mode and index are applied to all four channels, so B, C and D scale the
            // same as A whatever the panel sends for them.
            CalibSlopeA = CalibSlopes[(int)e.ModeA][e.IndexA];
            CalibSlopeB = CalibSlopes[(int)e.ModeA][e.IndexA];
            CalibSlopeC = CalibSlopes[(int)e.ModeA][e.IndexA];
            CalibSlopeD = CalibSlopes[(int)e.ModeA][e.IndexA];
            CalibOffsetA = CalibOffsets[(int)e.ModeA][e.IndexA];
            CalibOffsetB = CalibOffsets[(int)e.ModeA][e.IndexA];
            CalibOffsetC = CalibOffsets[(int)e.ModeA][e.IndexA];
            CalibOffsetD = CalibOffsets[(int)e.ModeA][e.IndexA];
            // Only A and B are compared and sent. The cached C and D codes, and the device ranges
            // for C and D, stay as they were.
            if (VoltRangeA != VoltRanges[(int)e.ModeA][e.IndexA] || VoltRangeB != VoltRanges[(int)e.ModeA][e.IndexA]) {
                IoManager.SetIoVoltageRangeA((byte)VoltRanges[(int)e.ModeA][e.IndexA]);
                IoManager.SetIoVoltageRangeB((byte)VoltRanges[(int)e.ModeA][e.IndexA]);
                VoltRangeA = VoltRanges[(int)e.ModeA][e.IndexA];
                VoltRangeB = VoltRanges[(int)e.ModeA][e.IndexA];
            }
        }
        // Setting the synchronization mode
        private void EventManager_PanelControlDistributorSynchroChanged(Object sender, SynchroChangedEventArgs e) {
            // Synchro mode, channel, holdoff and wait are fixed at Auto, 1, 0 and 0. Only the
            // per-channel edges come from the panel, coded 1 for IsFront and 2 otherwise.
            IoManager.SetIoSynchroMode(SynchroMode.Auto);
            IoManager.SetIoSynchroChannel(1);
            IoManager.SetIoSynchroEdge(
                ((e.IsFrontA == true) ? (byte)0x01 : (byte)0x02),
                ((e.IsFrontB == true) ? (byte)0x01 : (byte)0x02),
                ((e.IsFrontC == true) ? (byte)0x01 : (byte)0x02),
                ((e.IsFrontD == true) ? (byte)0x01 : (byte)0x02));
            IoManager.SetIoSynchroHoldoff(0);
            IoManager.SetIoSynchroWait(0);
        }
        // Set the time range
        private void EventManager_PanelControlDistributorTimeChanged(Object sender, TimeChangedEventArgs e) {
            TimeIndex = e.TimeIndex;
            // Index plus 10; index 3 sends 13.
            IoManager.SetIoTimeRange((byte)(e.TimeIndex + 10));
        }
        // Ignition Wasted Spark mode, control panel
        // Set signal modes
        private void EventManager_PanelControlWastedSparkSignalChanged(Object sender, SignalChangedEventArgs e) {
            // As in Distributor, channel A's mode and index apply to all four channels, but here
            // all four range codes are compared and sent together.
            CalibSlopeA = CalibSlopes[(int)e.ModeA][e.IndexA];
            CalibSlopeB = CalibSlopes[(int)e.ModeA][e.IndexA];
            CalibSlopeC = CalibSlopes[(int)e.ModeA][e.IndexA];
            CalibSlopeD = CalibSlopes[(int)e.ModeA][e.IndexA];
            CalibOffsetA = CalibOffsets[(int)e.ModeA][e.IndexA];
            CalibOffsetB = CalibOffsets[(int)e.ModeA][e.IndexA];
            CalibOffsetC = CalibOffsets[(int)e.ModeA][e.IndexA];
            CalibOffsetD = CalibOffsets[(int)e.ModeA][e.IndexA];
            if (VoltRangeA != VoltRanges[(int)e.ModeA][e.IndexA]
                || VoltRangeB != VoltRanges[(int)e.ModeA][e.IndexA]
                || VoltRangeC != VoltRanges[(int)e.ModeA][e.IndexA]
                || VoltRangeD != VoltRanges[(int)e.ModeA][e.IndexA]) {
                // If any one cached code differs, all four channels are reprogrammed and all four
                // caches updated.
                IoManager.SetIoVoltageRangeA((byte)VoltRanges[(int)e.ModeA][e.IndexA]);
                IoManager.SetIoVoltageRangeB((byte)VoltRanges[(int)e.ModeA][e.IndexA]);
                IoManager.SetIoVoltageRangeC((byte)VoltRanges[(int)e.ModeA][e.IndexA]);
                IoManager.SetIoVoltageRangeD((byte)VoltRanges[(int)e.ModeA][e.IndexA]);
                VoltRangeA = VoltRanges[(int)e.ModeA][e.IndexA];
                VoltRangeB = VoltRanges[(int)e.ModeA][e.IndexA];
                VoltRangeC = VoltRanges[(int)e.ModeA][e.IndexA];
                VoltRangeD = VoltRanges[(int)e.ModeA][e.IndexA];
            }
        }
        // Setting the synchronization mode
        private void EventManager_PanelControlWastedSparkSynchroChanged(Object sender, SynchroChangedEventArgs e) {
            // Fixed synchro settings as in Distributor; only the edges come from the panel.
            IoManager.SetIoSynchroMode(SynchroMode.Auto);
            IoManager.SetIoSynchroChannel(1);
            IoManager.SetIoSynchroEdge(
                ((e.IsFrontA == true) ? (byte)0x01 : (byte)0x02),
                ((e.IsFrontB == true) ? (byte)0x01 : (byte)0x02),
                ((e.IsFrontC == true) ? (byte)0x01 : (byte)0x02),
                ((e.IsFrontD == true) ? (byte)0x01 : (byte)0x02));
            IoManager.SetIoSynchroHoldoff(0);
            IoManager.SetIoSynchroWait(0);
        }
        // Set the time range
        private void EventManager_PanelControlWastedSparkTimeChanged(Object sender, TimeChangedEventArgs e) {
            TimeIndex = e.TimeIndex;
            // Index plus 10, the same mapping as Sparkscope and Distributor.
            IoManager.SetIoTimeRange((byte)(e.TimeIndex + 10));
        }
        // Ignition Coil On Plug mode, control panel
        // Set signal modes
        private void EventManager_PanelControlCoilOnPlugSignalChanged(Object sender, SignalChangedEventArgs e) {
            // Channel A's selection is copied to all four channels, as in Wasted Spark.
            CalibSlopeA = CalibSlopes[(int)e.ModeA][e.IndexA];
            CalibSlopeB = CalibSlopes[(int)e.ModeA][e.IndexA];
            CalibSlopeC = CalibSlopes[(int)e.ModeA][e.IndexA];
            CalibSlopeD = CalibSlopes[(int)e.ModeA][e.IndexA];
            CalibOffsetA = CalibOffsets[(int)e.ModeA][e.IndexA];
            CalibOffsetB = CalibOffsets[(int)e.ModeA][e.IndexA];
            CalibOffsetC = CalibOffsets[(int)e.ModeA][e.IndexA];
            CalibOffsetD = CalibOffsets[(int)e.ModeA][e.IndexA];
            if (VoltRangeA != VoltRanges[(int)e.ModeA][e.IndexA]
                || VoltRangeB != VoltRanges[(int)e.ModeA][e.IndexA]
                || VoltRangeC != VoltRanges[(int)e.ModeA][e.IndexA]
                || VoltRangeD != VoltRanges[(int)e.ModeA][e.IndexA]) {
                // Reprograms all four channels whenever any cached code differs from the chosen
                // one.
                IoManager.SetIoVoltageRangeA((byte)VoltRanges[(int)e.ModeA][e.IndexA]);
                IoManager.SetIoVoltageRangeB((byte)VoltRanges[(int)e.ModeA][e.IndexA]);
                IoManager.SetIoVoltageRangeC((byte)VoltRanges[(int)e.ModeA][e.IndexA]);
                IoManager.SetIoVoltageRangeD((byte)VoltRanges[(int)e.ModeA][e.IndexA]);
                VoltRangeA = VoltRanges[(int)e.ModeA][e.IndexA];
                VoltRangeB = VoltRanges[(int)e.ModeA][e.IndexA];
                VoltRangeC = VoltRanges[(int)e.ModeA][e.IndexA];
                VoltRangeD = VoltRanges[(int)e.ModeA][e.IndexA];
            }
        }
        // Setting the synchronization mode
        private void EventManager_PanelControlCoilOnPlugSynchroChanged(Object sender, SynchroChangedEventArgs e) {
            // Fixed synchro settings: Auto, channel 1, holdoff and wait 0; the edges follow the
            // panel.
            IoManager.SetIoSynchroMode(SynchroMode.Auto);
            IoManager.SetIoSynchroChannel(1);
            IoManager.SetIoSynchroEdge(
                ((e.IsFrontA == true) ? (byte)0x01 : (byte)0x02),
                ((e.IsFrontB == true) ? (byte)0x01 : (byte)0x02),
                ((e.IsFrontC == true) ? (byte)0x01 : (byte)0x02),
                ((e.IsFrontD == true) ? (byte)0x01 : (byte)0x02));
            IoManager.SetIoSynchroHoldoff(0);
            IoManager.SetIoSynchroWait(0);
        }
        // Set the time range
        private void EventManager_PanelControlCoilOnPlugTimeChanged(Object sender, TimeChangedEventArgs e) {
            TimeIndex = e.TimeIndex;
            // Index plus 10, as in the other automotive modes.
            IoManager.SetIoTimeRange((byte)(e.TimeIndex + 10));
        }
        // Oscilloscope mode, panel graphics
        private void EventManager_PanelGraphicsOscilloscopeTriggerChanged(Object sender, TriggerChangedEventArgs e) {
            // Pretrigger and level A are scaled to 0..4095 as 16-bit values, and levels B to D to
            // 0..255 as bytes. Math.Round rounds halves to even, so a pretrigger of 0.5 gives
            // 2047.5, which becomes 2048.
            IoManager.SetIoPretrigger((ushort)Math.Round(4095 * e.Pretrigger));
            IoManager.SetIoSynchroLevel(
                e.IsMarkersStacked,
                (ushort)Math.Round(4095 * e.LevelA),
                (byte)Math.Round(255 * e.LevelB),
                (byte)Math.Round(255 * e.LevelC),
                (byte)Math.Round(255 * e.LevelD));
        }
        // Sparkscope mode, panel graphics
        private void EventManager_PanelGraphicsSparkscopeTriggerChanged(Object sender, TriggerChangedEventArgs e) {
            // Same scaling as the oscilloscope trigger handler: 4095 for pretrigger and level A,
            // 255 for levels B to D.
            IoManager.SetIoPretrigger((ushort)Math.Round(4095 * e.Pretrigger));
            IoManager.SetIoSynchroLevel(
                e.IsMarkersStacked,
                (ushort)Math.Round(4095 * e.LevelA),
                (byte)Math.Round(255 * e.LevelB),
                (byte)Math.Round(255 * e.LevelC),
                (byte)Math.Round(255 * e.LevelD));
        }
        // Distributor mode, panel graphics
        private void EventManager_PanelGraphicsDistributorTriggerChanged(Object sender, TriggerChangedEventArgs e) {
            // Same conversion again. The Distributor synchro handler fixes the synchro channel at
            // 1, but all four levels are still sent.
            IoManager.SetIoPretrigger((ushort)Math.Round(4095 * e.Pretrigger));
            IoManager.SetIoSynchroLevel(
                e.IsMarkersStacked,
                (ushort)Math.Round(4095 * e.LevelA),
                (byte)Math.Round(255 * e.LevelB),
                (byte)Math.Round(255 * e.LevelC),
                (byte)Math.Round(255 * e.LevelD));
        }
        // Ignition Wasted Spark mode, panel graphics
        private void EventManager_PanelGraphicsWastedSparkTriggerChanged(Object sender, TriggerChangedEventArgs e) {
            // Same 4095 and 255 scaling, passed unchanged to IoManager.
            IoManager.SetIoPretrigger((ushort)Math.Round(4095 * e.Pretrigger));
            IoManager.SetIoSynchroLevel(
                e.IsMarkersStacked,
                (ushort)Math.Round(4095 * e.LevelA),
                (byte)Math.Round(255 * e.LevelB),
                (byte)Math.Round(255 * e.LevelC),
                (byte)Math.Round(255 * e.LevelD));
        }
        // Ignition Coil On Plug mode, panel graphics
        private void EventManager_PanelGraphicsCoilOnPlugTriggerChanged(Object sender, TriggerChangedEventArgs e) {
            // Same 4095 and 255 scaling as the other trigger handlers.
            IoManager.SetIoPretrigger((ushort)Math.Round(4095 * e.Pretrigger));
            IoManager.SetIoSynchroLevel(
                e.IsMarkersStacked,
                (ushort)Math.Round(4095 * e.LevelA),
                (byte)Math.Round(255 * e.LevelB),
                (byte)Math.Round(255 * e.LevelC),
                (byte)Math.Round(255 * e.LevelD));
        }
        // Oscilloscope mode, panel tools
        // Click on button "Start/stop"
        private void EventManager_PanelToolsOscilloscopeStartStopClick(Object sender, StartStopClickEventArgs e) {
            // Start order: polling stops so no device check fires during the run, the history is
            // cleared, then acquisition starts and subscribers are told. Stop only requests
            // cancellation; MeasurementStop comes later from IoManager_IoCancelled when Cancelled
            // is reported.
            if (e.IsStarted) {
                TimerDevice.Stop();
                BufferOscilloscope.Reset();
                IoManager.IoStart();
                OnMeasurementStart();
            }
            else {
                IoManager.IoCancel();
            }
        }
        // Click on button "Undo/Redo"
        private void EventManager_PanelToolsOscilloscopeUndoRedoClick(Object sender, UndoRedoClickEventArgs e) {
            // Replays the stored packet at e.Index through the normal data event. An unfilled slot
            // yields a null packet, and an index outside 0..99 throws.
            OnMeasurementData(new MeasurementDataEventArgs(BufferOscilloscope.GetPacket(e.Index)));
        }
        // Stream mode, panel tools
        // Click on button "Start/stop"
        private void EventManager_PanelToolsStreamStartStopClick(Object sender, StartStopClickEventArgs e) {
            if (e.IsStarted) {
                // StreamIndex restarts so the first chunk opens a new block, and old blocks are
                // cleared from the history.
                TimerDevice.Stop();
                StreamIndex = 0;
                BufferStream.Reset();
                IoManager.IoStart();
                OnMeasurementStart();
            }
            else {
                IoManager.IoCancel();
            }
        }
        // Click on button "Undo/Redo"
        private void EventManager_PanelToolsStreamUndoRedoClick(Object sender, UndoRedoClickEventArgs e) {
            // Stream slots hold whole 1000-sample blocks, plus the partial block stored on cancel.
            OnMeasurementData(new MeasurementDataEventArgs(BufferStream.GetPacket(e.Index)));
        }
        // Slow variable mode, panel tools
        // Click on button "Start/stop"
        private void EventManager_PanelToolsSlowVariableStartStopClick(Object sender, StartStopClickEventArgs e) {
            if (e.IsStarted) {
                // Resetting the counter allows another 500 packets. TimerSlowVar starts before
                // IoStart, and no packet is published before its first tick.
                SlowVarCounter = 0;
                TimerDevice.Stop();
                TimerSlowVar.Start();
                IoManager.IoStart();
                OnMeasurementStart();
            }
            else {
                IoManager.IoCancel();
            }
        }
        // Multimeter mode, panel tools
        // Click on button "Start/stop"
        private void EventManager_PanelToolsMultimeterStartStopClick(Object sender, StartStopClickEventArgs e) {
            if (e.IsStarted) {
                // No buffer is cleared here; Multimeter keeps only the running block in
                // StreamPacket.
                TimerDevice.Stop();
                IoManager.IoStart();
                OnMeasurementStart();
            }
            else {
                IoManager.IoCancel();
            }
        }
        // Sparkscope mode, panel tools
        // Click on button "Start/stop"
        private void EventManager_PanelToolsSparkscopeStartStopClick(Object sender, StartStopClickEventArgs e) {
            if (e.IsStarted) {
                // Same start order as the oscilloscope handler, clearing the Sparkscope history.
                TimerDevice.Stop();
                BufferSparkscope.Reset();
                IoManager.IoStart();
                OnMeasurementStart();
            }
            else {
                IoManager.IoCancel();
            }
        }
        // Click on button "Undo/Redo"
        private void EventManager_PanelToolsSparkscopeUndoRedoClick(Object sender, UndoRedoClickEventArgs e) {
            // Replays a stored Sparkscope packet; null for unfilled slots, and an exception
            // outside 0..99.
            OnMeasurementData(new MeasurementDataEventArgs(BufferSparkscope.GetPacket(e.Index)));
        }
        // Distributor mode, panel tools
        // Click on button "Start/stop"
        private void EventManager_PanelToolsDistributorStartStopClick(Object sender, StartStopClickEventArgs e) {
            if (e.IsStarted) {
                // Same start order, clearing the Distributor history before IoStart.
                TimerDevice.Stop();
                BufferDistributor.Reset();
                IoManager.IoStart();
                OnMeasurementStart();
            }
            else {
                IoManager.IoCancel();
            }
        }
        // Click on button "Undo/Redo"
        private void EventManager_PanelToolsDistributorUndoRedoClick(Object sender, UndoRedoClickEventArgs e) {
            // Replays from the Distributor history, with the same index rules as the other
            // Undo/Redo handlers.
            OnMeasurementData(new MeasurementDataEventArgs(BufferDistributor.GetPacket(e.Index)));
        }
        // Ignition Wasted Spark mode, panel tools
        // Click on button "Start/stop"
        private void EventManager_PanelToolsWastedSparkStartStopClick(Object sender, StartStopClickEventArgs e) {
            if (e.IsStarted) {
                // Same start order, clearing the Wasted Spark history.
                TimerDevice.Stop();
                BufferWastedSpark.Reset();
                IoManager.IoStart();
                OnMeasurementStart();
            }
            else {
                IoManager.IoCancel();
            }
        }
        // Click on button "Undo/Redo"
        private void EventManager_PanelToolsWastedSparkUndoRedoClick(Object sender, UndoRedoClickEventArgs e) {
            // Replays from the Wasted Spark history; slots are ordered oldest first.
            OnMeasurementData(new MeasurementDataEventArgs(BufferWastedSpark.GetPacket(e.Index)));
        }
        // Ignition Coil On Plug mode, panel tools
        // Click on button "Start/stop"
        private void EventManager_PanelToolsCoilOnPlugStartStopClick(Object sender, StartStopClickEventArgs e) {
            if (e.IsStarted) {
                // Same start order, clearing the Coil On Plug history before acquisition begins.
                TimerDevice.Stop();
                BufferCoilOnPlug.Reset();
                IoManager.IoStart();
                OnMeasurementStart();
            }
            else {
                IoManager.IoCancel();
            }
        }
        // Click on button "Undo/Redo"
        private void EventManager_PanelToolsCoilOnPlugUndoRedoClick(Object sender, UndoRedoClickEventArgs e) {
            // Replays from the Coil On Plug history, with the same null and bounds behaviour as
            // the other histories.
            OnMeasurementData(new MeasurementDataEventArgs(BufferCoilOnPlug.GetPacket(e.Index)));
        }
        #endregion
    }
}
