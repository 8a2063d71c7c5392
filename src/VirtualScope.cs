/*
 * Simulates a four-channel 12-bit acquisition device behind a Write/Read pair that exchanges raw
 * byte buffers. Write keeps the command buffer and decodes gains, time scales, coupling, trigger
 * channel, level, edge and pretrigger into fields. Read echoes part of the command into a
 * 4096-byte reply, picks a generator from the opcode in command byte 0 and the WorkingMode
 * property, then copies the reply out. The generators build oscilloscope sine and square waves,
 * stream and multimeter slices cut from 100000-point arrays built by start commands, a slowly
 * decaying curve, and injector or spark traces from waveforms embedded as assembly resources. Each
 * generator writes samples clamped to 0..4095 as little-endian 16-bit words, and most callers then
 * sleep to pace the next call. Read works only from the command stored by the last Write; before
 * any Write it sees 64 zero bytes and runs opcode 0.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;//Sleep
namespace IXVOTIX
{
	/// <summary>
	/// All state lives in instance fields shared by every method, and nothing is synchronized, so
	/// Write and Read on one instance must not run at the same time.
	/// </summary>
	public class VirtualScope
	{
		#region Поля
		private bool IsFrontA;//false - срез, true - фронт (по умолчанию)
		private bool IsFrontB;
		private bool IsFrontC;
		private bool IsFrontD;
		private bool IsDC_A;//false - AC (по умолчанию), true - DC
		private bool IsDC_B;
		private bool IsDC_C; //задел под будущее, пока не используется
		private bool IsDC_D;

		//Счетчик посылки данных из регистратора
		private int StreamCounter;
		//Счетчик медленно меняющегося параметра
		private int SlowVariableCounter;
		/// <summary>
		/// Trigger position inside the 500-point record, 0..500, set from command bytes 8..9 by
		/// Write.
		/// </summary>
		private int PretriggerPoints;

		/// <summary>
		/// Raw copy of command byte 1; StreamABCD acts only on 3 and 15.
		/// </summary>
		private int ChannelMode;//режим работы

		/// <summary>
		/// Peak deviation in counts at gain 1: 4095/40 for A and 4095/16 for B. The oscilloscope
		/// init methods restore both before every capture.
		/// </summary>
		private double AmplitudeA;
		private double AmplitudeB;

		/// <summary>
		/// Channel gain multipliers from Write's table (1..200). They scale amplitudes in counts,
		/// so high gains clamp at 0 or 4095.
		/// </summary>
		private double GainA;
		private double GainB;
		private double GainC;
		private double GainD;
		/// <summary>
		/// Decoded oscilloscope time scale. Generators use it as cycles per 499 samples, as a
		/// decimation factor and as a stride into SparkData.
		/// </summary>
		private double TimeScale;
		/// <summary>
		/// Stride through the 100000-point stream and multimeter arrays; Write only ever sets
		/// divisors of 5000.
		/// </summary>
		private double TimeScaleStream;
		/// <summary>
		/// Stride that was in use when the slice counter was last valid; a mismatch with
		/// TimeScaleStream restarts slicing.
		/// </summary>
		private double StreamFrequency;
		/// <summary>
		/// Trigger level in counts on the same 0..4095 scale as the samples; stays 0 until a
		/// nonzero level is written.
		/// </summary>
		private double SyncY;
		/// <summary>
		/// Phase offsets in radians for the oscilloscope sine (A) and square (B). The init methods
		/// set them before OscilloscopeABCD reads them.
		/// </summary>
		private double SyncPhaseA;
		private double SyncPhaseB;
		/// <summary>
		/// Last command received: byte 0 is the opcode read by Read, and bytes 1..23 are the
		/// settings decoded by Write.
		/// </summary>
		private byte[] BufferRX;
		/// <summary>
		/// Reply image of exactly 4096 bytes. It holds a 96-byte header (echo, record count, status
		/// byte 6, spark period at 24..27) followed by 500 eight-byte records, or 20 records in the
		/// last 160 bytes for stream replies.
		/// </summary>
		private byte[] BufferTX;

		/// <summary>
		/// 100000-point stream record and its high-passed copy, rebuilt by StreamStart and sliced
		/// by StreamABCD. DC coupling reads the first array, AC the second.
		/// </summary>
		private double[] StreamData;
		private double[] StreamDataHP;
		/// <summary>
		/// Slow curve and its high-passed copy, both filled by SlowVariableReset.
		/// </summary>
		private double[] SlowVariableData;
		private double[] SlowVariableDataHP;
		/// <summary>
		/// Multimeter square and sine records, filled by MultimeterStart.
		/// </summary>
		private double[] MultimeterData1;
		private double[] MultimeterData2;

		/// <summary>
		/// 50000-point spark waveform: the 5000-sample resource fragment sits at 22500..27499 and
		/// everything else is 2047.
		/// </summary>
		private double[] SparkData;
		private double[] SparkDataFall;
		/// <summary>
		/// Injector and current waveforms, 4000 raw samples each, read by SparkscopeABCD.
		/// </summary>
		private double[] InjectorData;
		private double[] CurrentData;
		/// <summary>
		/// Shared generator for noise, jitter and random phases. It is seeded from the clock, so
		/// captures differ between runs.
		/// </summary>
		private Random Rnd;

		/// <summary>
		/// Channel whose level and edge drive triggering; C and D give the oscilloscope a random
		/// phase.
		/// </summary>
		private SynchroChannel SyncChannel;

		#endregion

		#region Режим совместной работы с BackgroundWorker
		private WorkingMode workingMode;
		private SynchroMode synchroMode;

		/// <summary>
		/// The setter is public and the getter private: callers choose which generator opcodes 1,
		/// 3, 4, 6, 7 and 8 run.
		/// </summary>
		public WorkingMode WorkingMode
		{
			set { this.workingMode = value; }
			private get { return this.workingMode; }
		}
		/// <summary>
		/// Only SparkscopeABCD reads it, and Free forces an untriggered capture there.
		/// </summary>
		public SynchroMode SynchroMode
		{
			set { this.synchroMode = value; }
			private get { return this.synchroMode; }
		}
		#endregion

		#region Конструктор
		/// <summary>
		/// Sets defaults that match Write's fallbacks (TimeScale 10, stride 5, gains 1, channel A)
		/// and loads three waveform resources. The Type overload of GetManifestResourceStream
		/// scopes each name by that type's namespace, and a missing resource makes the constructor
		/// throw.
		/// </summary>
		public VirtualScope()
		{
			IsFrontA = true;
			IsFrontB = true;
			IsFrontC = true;
			IsFrontD = true;
			IsDC_A = false;
			IsDC_B = false;
			IsDC_C = false;
			IsDC_D = false;

			#region Переменные
			StreamCounter = 0;//только для регистратора цифрового - Multilog
			SlowVariableCounter = 0;//только для медленно меняющихся
			PretriggerPoints = 0;

			AmplitudeA = 102.375;
			AmplitudeB = 255.9375;
			GainA = 1;
			GainB = 1;
			GainC = 1;
			GainD = 1;
			TimeScale = 10;
			TimeScaleStream = 5;
			StreamFrequency = 1;
			SyncPhaseA = 0;
			#endregion

			#region Буфера
			// 64 zero bytes, so a Read before any Write runs opcode 0 with every setting code at
			// 0.
			BufferRX = new byte[64];
			// 96 header bytes plus 500 records of 8 bytes gives exactly 4096.
			BufferTX = new byte[4096];
			#endregion

			#region Данные
			// Stream slicing depends on this length of 100000: each stride times its wrap count
			// stays below it.
			StreamData = new double[100000];
			StreamDataHP = new double[100000];
			SlowVariableData = new double[100000];
			SlowVariableDataHP = new double[100000];
			MultimeterData1 = new double[100000];
			MultimeterData2 = new double[100000];

			SparkData = new double[50000];
			SparkDataFall = new double[50000];
			InjectorData = new double[4000];
			CurrentData = new double[4000];
			#endregion

			#region Рандомайзер
			Rnd = new Random((int)DateTime.Now.Ticks);
			#endregion

			#region Пользовательские настройки
			SyncChannel = SynchroChannel.A;
			WorkingMode = WorkingMode.Oscilloscope;
			SynchroMode = SynchroMode.Auto;
			ChannelMode = 3;
			#endregion

			#region формы искровых сигналов
			Assembly assembly = Assembly.GetExecutingAssembly();
			// Reads 5000 little-endian Int16 values, which are 10000 bytes; a shorter resource
			// throws EndOfStreamException.
			using (BinaryReader BinRead = new BinaryReader(assembly.GetManifestResourceStream(typeof(VirtualScope), "Waveforms.Spark.bin")))//sizeof = 10000
			{
				double[] SparkDataFragment = new double[5000];
				for (int i = 0; i < SparkDataFragment.Length; i++)
				{
					SparkDataFragment[i] = BinRead.ReadInt16();
				}
				// Places the fragment at 22500..27499 so its middle falls on entries 24999/25000,
				// the anchor index the spark generators use. The 2047.0 fill matches the zero the
				// generators subtract.
				for (int i = 0; i < SparkData.Length; i++)
				{
					SparkData[i] = (i < 22500 || i >= 27500) ? 2047.0 : SparkDataFragment[i - 22500];
					SparkDataFall[i] = SparkData[i];
				}
				SparkDataFall[24999] = SparkDataFall[25000];//корекция "перелома"
			}
			using (BinaryReader BinRead = new BinaryReader(assembly.GetManifestResourceStream(typeof(VirtualScope), "Waveforms.Injector.bin")))//sizeof = 8000
			{
				// 4000 Int16 samples, 8000 bytes, read the same way for the injector and the
				// current waveforms.
				for (int i = 0; i < InjectorData.Length; i++)
				{
					InjectorData[i] = BinRead.ReadInt16();
				}
			}
			using (BinaryReader BinRead = new BinaryReader(assembly.GetManifestResourceStream(typeof(VirtualScope), "Waveforms.Current.bin")))//sizeof = 8000
			{
				for (int i = 0; i < CurrentData.Length; i++)
				{
					CurrentData[i] = BinRead.ReadInt16();
				}
			}
			#endregion
		}
		#endregion

		#region Интерфейс
		/// <summary>
		/// Builds the reply for the opcode stored by the last Write and copies the full image into
		/// bufferRead, which must hold at least 4096 bytes. Generators sleep, so a call blocks for
		/// roughly 10 ms to 2 s. The method always returns FT_OK.
		/// </summary>
		public FT_STATUS Read(byte[] bufferRead)//буфер приема RX
		{
			BufferTX[0] = BufferRX[0];//подтверждение операции

			// Bytes 1..3 echo the channel mode and the oscilloscope and stream time-scale codes
			// from command bytes 1, 6 and 7.
			BufferTX[1] = BufferRX[1];
			BufferTX[2] = BufferRX[6];
			BufferTX[3] = BufferRX[7];

			//количество отсчетов в отложенных данных
			int DataAmount = 500;//всегда 500 отложенных данных!!!
			// Stored little-endian: 500 = 0x01F4 gives bytes 0xF4, 0x01. Stream and multimeter
			// reads overwrite these bytes with 20 after this point.
			BufferTX[4] = (byte)(DataAmount);
			BufferTX[5] = (byte)(DataAmount >> 8);

			// Opcodes 2, 5, 10 and any above 13 run no generator: the header is refreshed, but the
			// body of the previous reply is sent again.
			switch (BufferRX[0])//определяем номер операции
			{
				#region OscilloscopeAuto
				case 0://Начало работы осциллографа с синхронизацией
					OscilloscopeAuto();
					break;
				#endregion
				#region OscilloscopeFree and Scanning SlowVariable
				case 1://Начало работы осциллографа без синхронизации

					// If WorkingMode is none of these three, opcode 1 generates nothing and the
					// previous body is resent.
					switch (WorkingMode)
					{
						case WorkingMode.Oscilloscope:
							OscilloscopeFree();
							break;
						case WorkingMode.SlowVariable:
							SlowVariable();
							break;
						case WorkingMode.Sparkscope:
							SparkscopeFree();
							break;
					}
					break;
				#endregion
				#region Stream and Multimeter Beginning
				case 3://Начало работы Multilog(с ведущей)
					switch (WorkingMode)
					{
						case WorkingMode.Stream:
							StreamStart();
							break;
						case WorkingMode.Multimeter:
							MultimeterStart();
							break;
					}
					break;
				#endregion
				#region Stream and Multimeter Reading
				case 4://Чтение данных для режима Multilog(ведомая) и Multimeter
					switch (WorkingMode)
					{
						case WorkingMode.Stream:
							StreamRead();
							break;
						case WorkingMode.Multimeter:
							MultimeterRead();
							break;
					}
					break;
				#endregion
				#region OscilloscopeSingle/Sparkscope
				// Opcodes 6, 7 and 8 are handled identically.
				case 6://Начало работы осциллографа соднократной погоней
					switch (WorkingMode)
					{
						case WorkingMode.Oscilloscope:
							OscilloscopeSingle();
							break;
						case WorkingMode.Sparkscope:
							SparkscopeSingle();
							break;
					}
					break;
				#endregion
				#region OscilloscopeSingle
				case 7://Начало работы осциллографа соднократной погоней
					switch (WorkingMode)
					{
						case WorkingMode.Oscilloscope:
							OscilloscopeSingle();
							break;
						case WorkingMode.Sparkscope:
							SparkscopeSingle();
							break;
					}
					break;
				#endregion
				#region OscilloscopeSingle
				case 8://Начало работы осциллографа соднократной погоней
					switch (WorkingMode)
					{
						case WorkingMode.Oscilloscope:
							OscilloscopeSingle();
							break;
						case WorkingMode.Sparkscope:
							SparkscopeSingle();
							break;
					}
					break;
				#endregion
				#region Sparkscope Auto
				// Opcodes 0, 9, 11, 12 and 13 ignore WorkingMode.
				case 9://Начало работы искроскопа
					SparkscopeAuto();
					break;
				#endregion
				#region Distributor
				case 11:
					Distributor();
					break;
				#endregion
				#region Wasted spark
				case 12:
					WastedSpark();
					break;
				#endregion
				#region Coil on plug
				case 13:
					CoilOnPlug();
					break;
				#endregion
			}
			for (int i = 0; i < 4096; i++)
			{
				bufferRead[i] = BufferTX[i];
			}

			return FT_STATUS.FT_OK;
		}

		/// <summary>
		/// Stores the command and decodes the settings it carries; the command needs at least 24
		/// bytes, and bytes 17..19 are not read. The method always returns FT_OK.
		/// </summary>
		public FT_STATUS Write(byte[] bufferWrite)//буфер передачи TX
		{
			// The array is kept by reference, so changes the caller later makes to it are seen by
			// the next Read.
			BufferRX = bufferWrite;

			// StreamABCD treats 3 as two channels and 15 as four.
			ChannelMode = BufferRX[1];

			// Codes 1..8 select gains 1, 2, 4, 10, 20, 40, 100 and 200. Code 0 keeps the current
			// gain, and any other code resets it to 1. B, C and D use the same table.
			byte GainStateA = BufferRX[2];
			switch (GainStateA)
			{
				case 1: GainA = 1; break;
				case 2: GainA = 2; break;
				case 3: GainA = 4; break;
				case 4: GainA = 10; break;
				case 5: GainA = 20; break;
				case 6: GainA = 40; break;
				case 7: GainA = 100; break;
				case 8: GainA = 200; break;
				case 0: break;
				default: GainA = 1; break;
			}

			byte GainStateB = BufferRX[3];
			switch (GainStateB)
			{
				case 1: GainB = 1; break;
				case 2: GainB = 2; break;
				case 3: GainB = 4; break;
				case 4: GainB = 10; break;
				case 5: GainB = 20; break;
				case 6: GainB = 40; break;
				case 7: GainB = 100; break;
				case 8: GainB = 200; break;
				case 0: break;
				default: GainB = 1; break;
			}

			byte GainStateC = BufferRX[4];
			switch (GainStateC)
			{
				case 1: GainC = 1; break;
				case 2: GainC = 2; break;
				case 3: GainC = 4; break;
				case 4: GainC = 10; break;
				case 5: GainC = 20; break;
				case 6: GainC = 40; break;
				case 7: GainC = 100; break;
				case 8: GainC = 200; break;
				case 0: break;
				default: GainC = 1; break;
			}

			byte GainStateD = BufferRX[5];
			switch (GainStateD)
			{
				case 1: GainD = 1; break;
				case 2: GainD = 2; break;
				case 3: GainD = 4; break;
				case 4: GainD = 10; break;
				case 5: GainD = 20; break;
				case 6: GainD = 40; break;
				case 7: GainD = 100; break;
				case 8: GainD = 200; break;
				case 0: break;
				default: GainD = 1; break;
			}

			// Codes 1..20 step through 0.001..2000 in a 1-2-5 series; 0 keeps the current value
			// and other codes give 10. The raw code also stays in BufferRX[6], which the sleep
			// tables and phase tables read directly.
			byte TimeScaleState = BufferRX[6];
			switch (TimeScaleState)
			{
				case 1: TimeScale = 0.001; break;
				case 2: TimeScale = 0.002; break;
				case 3: TimeScale = 0.005; break;
				case 4: TimeScale = 0.01; break;
				case 5: TimeScale = 0.02; break;
				case 6: TimeScale = 0.05; break;
				case 7: TimeScale = 0.1; break;
				case 8: TimeScale = 0.2; break;
				case 9: TimeScale = 0.5; break;
				case 10: TimeScale = 1; break;
				case 11: TimeScale = 2; break;
				case 12: TimeScale = 5; break;
				case 13: TimeScale = 10; break;
				case 14: TimeScale = 20; break;
				case 15: TimeScale = 50; break;
				case 16: TimeScale = 100; break;
				case 17: TimeScale = 200; break;
				case 18: TimeScale = 500; break;
				case 19: TimeScale = 1000; break;
				case 20: TimeScale = 2000; break;
				case 0: break;
				default: TimeScale = 10; break;
			}

			// Codes 7..13 give strides 1, 2, 5, 10, 20, 50 and 100; every other code, including 0,
			// gives 5. Each of these strides divides 5000, which the stream wrap relies on.
			byte TimeScaleStreamState = BufferRX[7];
			switch (TimeScaleStreamState)
			{
				case 7: TimeScaleStream = 1; break;
				case 8: TimeScaleStream = 2; break;
				case 9: TimeScaleStream = 5; break;
				case 10: TimeScaleStream = 10; break;
				case 11: TimeScaleStream = 20; break;
				case 12: TimeScaleStream = 50; break;
				case 13: TimeScaleStream = 100; break;
				default: TimeScaleStream = 5; break;
			}

			// Bytes 8..9 form a little-endian 12-bit value scaled to 0..500 points: 0 gives 0,
			// 2048 gives 250 and 4095 gives 500.
			PretriggerPoints = (int)Math.Round(500.0 * ((BufferRX[8] + (BufferRX[9] << 8)) & 0x0FFF) / 4095.0);

			// 0 selects DC and 1 selects AC; other values keep the current coupling. The same rule
			// holds for B, C and D.
			byte CouplingStateA = BufferRX[10];
			switch (CouplingStateA)
			{
				case 0: IsDC_A = true; break;
				case 1: IsDC_A = false; break;
			}

			byte CouplingStateB = BufferRX[11];
			switch (CouplingStateB)
			{
				case 0: IsDC_B = true; break;
				case 1: IsDC_B = false; break;
			}

			byte CouplingStateC = BufferRX[12];
			switch (CouplingStateC)
			{
				case 0: IsDC_C = true; break;
				case 1: IsDC_C = false; break;
			}

			byte CouplingStateD = BufferRX[13];
			switch (CouplingStateD)
			{
				case 0: IsDC_D = true; break;
				case 1: IsDC_D = false; break;
			}

			// 1..4 select A..D, 0 keeps the current channel, and anything else selects A.
			byte TSyncChannel = BufferRX[14];
			switch (TSyncChannel)
			{
				case 1: SyncChannel = SynchroChannel.A; break;
				case 2: SyncChannel = SynchroChannel.B; break;
				case 3: SyncChannel = SynchroChannel.C; break;
				case 4: SyncChannel = SynchroChannel.D; break;
				case 0: break;
				default: SyncChannel = SynchroChannel.A; break;
			}

			// Little-endian 12-bit level from bytes 15..16.
			double TempSyncY = (BufferRX[15] + (BufferRX[16] << 8)) & 0x0FFF;

			// A zero level is ignored, so SyncY keeps its last nonzero value.
			if (TempSyncY != 0) SyncY = TempSyncY;

			// Bytes 20..23 set the edges for A..D: 1 means rising, 2 means falling, and other
			// values keep the setting.
			byte FrontA = BufferRX[20];
			switch (FrontA)
			{
				case 1: IsFrontA = true; break;
				case 2: IsFrontA = false; break;
			}
			byte FrontB = BufferRX[21];
			switch (FrontB)
			{
				case 1: IsFrontB = true; break;
				case 2: IsFrontB = false; break;
			}
			byte FrontC = BufferRX[22];
			switch (FrontC)
			{
				case 1: IsFrontC = true; break;
				case 2: IsFrontC = false; break;
			}
			byte FrontD = BufferRX[23];
			switch (FrontD)
			{
				case 1: IsFrontD = true; break;
				case 2: IsFrontD = false; break;
			}

			if (IsFrontC) BufferRX[0] = BufferRX[0];
			if (IsFrontB) BufferRX[0] = BufferRX[0];
			if (IsDC_C) BufferRX[0] = BufferRX[0];
			if (GainC == 0) BufferRX[0] = BufferRX[0];

			return FT_STATUS.FT_OK;
		}
		/// <summary>
		/// Restarts the slow curve: it rewinds the counter and refills the data with
		/// 400·e^(−n/3000) counts, for example 400 at n = 0 and about 147 at n = 3000. Until this
		/// is called, both arrays hold zeros and channel A stays at midscale.
		/// </summary>
		public void SlowVariableReset()
		{
			SlowVariableCounter = 0;

			for (int n = 0; n < SlowVariableData.Length; n++)
			{
				SlowVariableData[n] = 400 * Math.Exp(-n / 3000.0);
			}
			// High-pass with C = 1/(1 + 2π·0.06·1.5915) ≈ 0.625. The AC copy starts at 400 and
			// shrinks by that factor per point toward a small residue.
			SlowVariableDataHP = HighPassFilter(SlowVariableData, 0.06, 1.5915);
		}
		#endregion

		#region Приватные методы

		#region Методы осцилографа
		/// <summary>
		/// Opcode 0 runs the init, then the capture, then a pause keyed by the raw time-scale code:
		/// codes 15..20 wait 50 ms to 2 s, and all others wait 30 ms.
		/// </summary>
		private void OscilloscopeAuto()
		{
			OscilloscopeAutoInit();
			OscilloscopeABCD();
			int SleepTime;
			switch (BufferRX[6])
			{
				case 15: SleepTime = 50; break;
				case 16: SleepTime = 100; break;
				case 17: SleepTime = 200; break;
				case 18: SleepTime = 500; break;
				case 19: SleepTime = 1000; break;
				case 20: SleepTime = 2000; break;
				default: SleepTime = 30; break;
			}
			Thread.Sleep(SleepTime);
		}
		/// <summary>
		/// Opcode 1 in Oscilloscope mode: random phases give a free-running trace, with the same
		/// pacing as the auto path.
		/// </summary>
		private void OscilloscopeFree()
		{
			OscilloscopeFreeInit();
			OscilloscopeABCD();
			int SleepTime;
			switch (BufferRX[6])
			{
				case 15: SleepTime = 50; break;//работа при больших разверках замедляется
				case 16: SleepTime = 100; break;
				case 17: SleepTime = 200; break;
				case 18: SleepTime = 500; break;
				case 19: SleepTime = 1000; break;
				case 20: SleepTime = 2000; break;
				default: SleepTime = 30; break;
			}
			Thread.Sleep(SleepTime);
		}
		/// <summary>
		/// Opcodes 6..8 in Oscilloscope mode behave like the auto path, but also report in
		/// BufferTX[6] whether the level can be crossed (0xFF) or not (0).
		/// </summary>
		private void OscilloscopeSingle()
		{
			OscilloscopeSingleInit();
			OscilloscopeABCD();
			int SleepTime;
			switch (BufferRX[6])
			{
				case 15: SleepTime = 50; break;
				case 16: SleepTime = 100; break;
				case 17: SleepTime = 200; break;
				case 18: SleepTime = 500; break;
				case 19: SleepTime = 1000; break;
				case 20: SleepTime = 2000; break;
				default: SleepTime = 30; break;
			}
			Thread.Sleep(SleepTime);
		}
		/// <summary>
		/// Must run before OscilloscopeABCD, which reads the amplitudes, TimeScale and phases set
		/// here.
		/// </summary>
		private void OscilloscopeAutoInit()
		{
			AmplitudeA = 102.375;
			AmplitudeB = 255.9375;
			// Codes 18..20 decode to 500, 1000 and 2000. At those values the phase would advance
			// by just over a full turn per sample (2π·500/499 for code 18), so they are replaced
			// by 205, 210 and 215. The next Write with the same code sets the decoded value again.
			if (BufferRX[6] == 18) TimeScale = 205;
			if (BufferRX[6] == 19) TimeScale = 210;
			if (BufferRX[6] == 20) TimeScale = 215;

			double ScaledAmplitude = 0;

			switch (SyncChannel)
			{
				case SynchroChannel.A:
					#region
					// Each rising entry is −2π·TimeScale reduced mod 2π, so the sine's argument is
					// zero at generated sample 499; a falling edge adds π. For example, code 3
					// (TimeScale 0.005) gives −0.0314, or 3.1102 for falling. SyncPhaseB is
					// −4π·TimeScale for either edge.
					switch (BufferRX[6])
					{
						case 1:
							SyncPhaseA = IsFrontA ? -0.006283185307179587 : SyncPhaseA = 3.1353094682826135;
							SyncPhaseB = IsFrontA ? -0.012566370614359173 : SyncPhaseB = (-0.012566370614359173 + 0);
							break;
						case 2:
							SyncPhaseA = IsFrontA ? -0.012566370614359173 : SyncPhaseA = 3.129026282975434;
							SyncPhaseB = IsFrontA ? -0.025132741228718346 : SyncPhaseB = (-0.025132741228718346 + 0);
							break;
						case 3:
							SyncPhaseA = IsFrontA ? -0.031415926535897934 : SyncPhaseA = 3.1101767270538954;
							SyncPhaseB = IsFrontA ? -0.062831853071795868 : SyncPhaseB = (-0.062831853071795868 + 0);
							break;
						case 4:
							SyncPhaseA = IsFrontA ? -0.062831853071795868 : SyncPhaseA = 3.078760800517997;
							SyncPhaseB = IsFrontA ? -0.125663706143591740 : SyncPhaseB = (-0.125663706143591740 + 0);
							break;
						case 5:
							SyncPhaseA = IsFrontA ? -0.125663706143591740 : SyncPhaseA = 3.015928947446201;
							SyncPhaseB = IsFrontA ? -0.251327412287183470 : SyncPhaseB = (-0.251327412287183470 + 0);
							break;
						case 6:
							SyncPhaseA = IsFrontA ? -0.314159265358979340 : SyncPhaseA = 2.8274333882308138;
							SyncPhaseB = IsFrontA ? -0.628318530717958680 : SyncPhaseB = (-0.628318530717958680 + 0);
							break;
						case 7:
							SyncPhaseA = IsFrontA ? -0.628318530717958680 : SyncPhaseA = 2.513274122871834500;
							SyncPhaseB = IsFrontA ? -1.256637061435917200 : SyncPhaseB = (-1.256637061435917200 + 0);
							break;
						case 8:
							SyncPhaseA = IsFrontA ? -1.256637061435917200 : SyncPhaseA = 1.8849555921538759;
							SyncPhaseB = IsFrontA ? -2.513274122871834500 : SyncPhaseB = (-2.513274122871834500 + 0);
							break;
						case 9:
							SyncPhaseA = IsFrontA ? 3.141592653589793 : SyncPhaseA = 0;
							SyncPhaseB = IsFrontA ? 0.0 : SyncPhaseB = (0.0 + 0);
							break;
						default:
							SyncPhaseA = IsFrontA ? 0.0 : SyncPhaseA = 3.141592653589793;
							SyncPhaseB = IsFrontA ? 0.0 : SyncPhaseB = (0.0 + 0);
							break;
					}
					double U = 0;
					// Gain 20 gives 2047.5, which is a full 0..4095 swing in AC.
					ScaledAmplitude = GainA * (AmplitudeA);
					// In DC coupling the midline is raised by the amplitude, so the sine spans
					// 2047.5 to 2047.5 + 2S.
					if (IsDC_A)
					{
						// A level outside the span cannot be crossed, so the phase is randomized
						// to give a free-running look; the clamped Asin is still added afterwards.
						if (SyncY < 2047.5 || SyncY > 2047.5 + 2 * ScaledAmplitude)
						{
							SyncPhaseA = 360 * Rnd.NextDouble() * Math.PI / 180.0;
							SyncPhaseB = 2 * SyncPhaseA;
						}
						// U is the sine value that puts the trace at SyncY. For example, at gain 1
						// with SyncY 2200: (2200 − 2149.875)/102.375 ≈ 0.49, and Asin gives ≈
						// 0.512 rad.
						U = IsFrontA ? (SyncY - (2047.5 + ScaledAmplitude)) / ScaledAmplitude : (2047.5 + ScaledAmplitude - SyncY) / ScaledAmplitude;
						if (U < -1.0) U = -1;
						if (U > 1.0) U = 1;
						// After this shift, sin at sample 499 equals U on a rising edge, or −U
						// after the added π on a falling edge, so the trace crosses SyncY there. B
						// gets twice the shift to match its doubled frequency.
						SyncPhaseA += Math.Asin(U);
						SyncPhaseB += 2 * Math.Asin(U);
						return;
					}

					// AC span is 2047.5 ± S; at gain 1 that is 1945.125..2149.875.
					if (SyncY < 2047.5 - ScaledAmplitude || SyncY > 2047.5 + ScaledAmplitude)
					{
						SyncPhaseA = 360 * Rnd.NextDouble() * Math.PI / 180.0;
						SyncPhaseB = 2 * SyncPhaseA;
					}
					U = IsFrontA ? (SyncY - 2047.5) / ScaledAmplitude : (2047.5 - SyncY) / ScaledAmplitude;
					if (U < -1.0) U = -1;
					if (U > 1.0) U = 1;
					SyncPhaseA += Math.Asin(U);
					SyncPhaseB += 2 * Math.Asin(U);
					return;
				#endregion
				// Triggering on B only sets phases: the square wave has no level to match, so no
				// Asin correction follows.
				case SynchroChannel.B:
					#region
					// IsFrontA picks the edge here too. Falling entries are π/2 − 2π·TimeScale for
					// A and π − 4π·TimeScale for B, so B's sine turns negative at sample 499,
					// which is the square wave's falling edge.
					switch (BufferRX[6])
					{
						case 1:
							SyncPhaseA = IsFrontA ? -0.006283185307179587 : SyncPhaseA = 1.564513141487717;
							SyncPhaseB = IsFrontA ? -0.012566370614359173 : SyncPhaseB = 3.129026282975434;
							break;
						case 2:
							SyncPhaseA = IsFrontA ? -0.012566370614359173 : SyncPhaseA = 1.5582299561805375;
							SyncPhaseB = IsFrontA ? -0.025132741228718346 : SyncPhaseB = 3.11645991236107500;
							break;
						case 3:
							SyncPhaseA = IsFrontA ? -0.031415926535897934 : SyncPhaseA = 1.5393804002589986;
							SyncPhaseB = IsFrontA ? -0.062831853071795868 : SyncPhaseB = 3.078760800517997;
							break;
						case 4:
							SyncPhaseA = IsFrontA ? -0.062831853071795868 : SyncPhaseA = 1.5079644737231006;
							SyncPhaseB = IsFrontA ? -0.125663706143591740 : SyncPhaseB = 3.015928947446201;
							break;
						case 5:
							SyncPhaseA = IsFrontA ? -0.125663706143591740 : SyncPhaseA = 1.4451326206513049;
							SyncPhaseB = IsFrontA ? -0.251327412287183470 : SyncPhaseB = 2.8902652413026098;
							break;
						case 6:
							SyncPhaseA = IsFrontA ? -0.314159265358979340 : SyncPhaseA = 1.2566370614359172;
							SyncPhaseB = IsFrontA ? -0.628318530717958680 : SyncPhaseB = 2.5132741228718345;
							break;
						case 7:
							SyncPhaseA = IsFrontA ? -0.628318530717958680 : SyncPhaseA = 0.94247779607693793;
							SyncPhaseB = IsFrontA ? -1.256637061435917200 : SyncPhaseB = 1.8849555921538759;
							break;
						case 8:
							SyncPhaseA = IsFrontA ? -1.256637061435917200 : SyncPhaseA = 0.31415926535897931;
							SyncPhaseB = IsFrontA ? -2.513274122871834500 : SyncPhaseB = 0.62831853071795862;
							break;
						case 9:
							SyncPhaseA = IsFrontA ? 3.141592653589793 : SyncPhaseA = -1.5707963267948966;
							SyncPhaseB = IsFrontA ? 0.0 : SyncPhaseB = 3.141592653589793;
							break;
						default:
							SyncPhaseA = IsFrontA ? 0.0 : SyncPhaseA = 1.5707963267948966;
							SyncPhaseB = IsFrontA ? 0.0 : SyncPhaseB = 3.141592653589793;
							break;
					}
					// A level outside B's span randomizes the phase, and in that case SyncPhaseB
					// equals SyncPhaseA rather than twice it.
					ScaledAmplitude = GainB * (AmplitudeB);
					if (IsDC_B)
					{
						if (SyncY < 2047.5 || SyncY > 2047.5 + 2 * ScaledAmplitude)
						{
							SyncPhaseA = 360 * Rnd.NextDouble() * Math.PI / 180.0;
							SyncPhaseB = SyncPhaseA;
							return;
						}
					}
					else
					{
						if (SyncY < 2047.5 - ScaledAmplitude || SyncY > 2047.5 + ScaledAmplitude)
						{
							SyncPhaseA = 360 * Rnd.NextDouble() * Math.PI / 180.0;
							SyncPhaseB = SyncPhaseA;
							return;
						}
					}
					return;
				#endregion
				// Triggering on C or D always gives a random phase, since those channels carry
				// only noise here.
				case SynchroChannel.C:
					SyncPhaseA = 360 * Rnd.NextDouble() * Math.PI / 180.0;
					SyncPhaseB = SyncPhaseA;
					return;
				case SynchroChannel.D:
					SyncPhaseA = 360 * Rnd.NextDouble() * Math.PI / 180.0;
					SyncPhaseB = SyncPhaseA;
					return;
			}
		}
		/// <summary>
		/// Gives A a random phase in [0, 2π) and doubles it for B, so the square keeps its relation
		/// to the sine.
		/// </summary>
		private void OscilloscopeFreeInit()
		{
			AmplitudeA = 102.375;
			AmplitudeB = 255.9375;
			if (BufferRX[6] == 18) TimeScale = 205;
			if (BufferRX[6] == 19) TimeScale = 210;
			if (BufferRX[6] == 20) TimeScale = 215;
			SyncPhaseA = 360 * Rnd.NextDouble() * Math.PI / 180.0;
			SyncPhaseB = 2 * SyncPhaseA;
			return;
		}
		/// <summary>
		/// Shares the phase tables and Asin correction with OscilloscopeAutoInit. When the level
		/// cannot be reached it clears BufferTX[6] instead of randomizing, except on B in AC, where
		/// it does both.
		/// </summary>
		private void OscilloscopeSingleInit()
		{
			AmplitudeA = 102.375;
			AmplitudeB = 255.9375;
			if (BufferRX[6] == 18) TimeScale = 205;
			if (BufferRX[6] == 19) TimeScale = 210;
			if (BufferRX[6] == 20) TimeScale = 215;
			double ScaledAmplitude = 0;

			switch (SyncChannel)
			{
				case SynchroChannel.A:
					#region
					switch (BufferRX[6])
					{
						case 1:
							SyncPhaseA = IsFrontA ? -0.006283185307179587 : SyncPhaseA = 3.1353094682826135;
							SyncPhaseB = IsFrontA ? -0.012566370614359173 : SyncPhaseB = (-0.012566370614359173 + 0);
							break;
						case 2:
							SyncPhaseA = IsFrontA ? -0.012566370614359173 : SyncPhaseA = 3.129026282975434;
							SyncPhaseB = IsFrontA ? -0.025132741228718346 : SyncPhaseB = (-0.025132741228718346 + 0);
							break;
						case 3:
							SyncPhaseA = IsFrontA ? -0.031415926535897934 : SyncPhaseA = 3.1101767270538954;
							SyncPhaseB = IsFrontA ? -0.062831853071795868 : SyncPhaseB = (-0.062831853071795868 + 0);
							break;
						case 4:
							SyncPhaseA = IsFrontA ? -0.062831853071795868 : SyncPhaseA = 3.078760800517997;
							SyncPhaseB = IsFrontA ? -0.125663706143591740 : SyncPhaseB = (-0.125663706143591740 + 0);
							break;
						case 5:
							SyncPhaseA = IsFrontA ? -0.125663706143591740 : SyncPhaseA = 3.015928947446201;
							SyncPhaseB = IsFrontA ? -0.251327412287183470 : SyncPhaseB = (-0.251327412287183470 + 0);
							break;
						case 6:
							SyncPhaseA = IsFrontA ? -0.314159265358979340 : SyncPhaseA = 2.8274333882308138;
							SyncPhaseB = IsFrontA ? -0.628318530717958680 : SyncPhaseB = (-0.628318530717958680 + 0);
							break;
						case 7:
							SyncPhaseA = IsFrontA ? -0.628318530717958680 : SyncPhaseA = 2.513274122871834500;
							SyncPhaseB = IsFrontA ? -1.256637061435917200 : SyncPhaseB = (-1.256637061435917200 + 0);
							break;
						case 8:
							SyncPhaseA = IsFrontA ? -1.256637061435917200 : SyncPhaseA = 1.8849555921538759;
							SyncPhaseB = IsFrontA ? -2.513274122871834500 : SyncPhaseB = (-2.513274122871834500 + 0);
							break;
						case 9:
							SyncPhaseA = IsFrontA ? 3.141592653589793 : SyncPhaseA = 0;
							SyncPhaseB = IsFrontA ? 0.0 : SyncPhaseB = (0.0 + 0);
							break;
						default:
							SyncPhaseA = IsFrontA ? 0.0 : SyncPhaseA = 3.141592653589793;
							SyncPhaseB = IsFrontA ? 0.0 : SyncPhaseB = (0.0 + 0);
							break;
					}
					double U = 0;
					// Assumes the level is reachable and clears the flag below if SyncY lies
					// outside the sine's span; the tabled phase and Asin shift are applied either
					// way.
					BufferTX[6] = 0xFF;
					ScaledAmplitude = GainA * (AmplitudeA);

					if (IsDC_A)
					{
						if (SyncY < 2047.5 || SyncY > 2047.5 + 2 * ScaledAmplitude)
						{
							BufferTX[6] = 0;
						}
						U = IsFrontA ? (SyncY - (2047.5 + ScaledAmplitude)) / ScaledAmplitude : (2047.5 + ScaledAmplitude - SyncY) / ScaledAmplitude;
						if (U < -1.0) U = -1;
						if (U > 1.0) U = 1;
						SyncPhaseA += Math.Asin(U);
						SyncPhaseB += 2 * Math.Asin(U);
						return;
					}

					if (SyncY < 2047.5 - ScaledAmplitude || SyncY > 2047.5 + ScaledAmplitude)
					{
						BufferTX[6] = 0;
					}
					U = IsFrontA ? (SyncY - 2047.5) / ScaledAmplitude : (2047.5 - SyncY) / ScaledAmplitude;

					if (U < -1.0) U = -1;
					if (U > 1.0) U = 1;
					SyncPhaseA += Math.Asin(U);
					SyncPhaseB += 2 * Math.Asin(U);
					return;
				#endregion
				case SynchroChannel.B:
					#region
					switch (BufferRX[6])
					{
						case 1:
							SyncPhaseA = IsFrontA ? -0.006283185307179587 : SyncPhaseA = 1.564513141487717;
							SyncPhaseB = IsFrontA ? -0.012566370614359173 : SyncPhaseB = 3.129026282975434;
							break;
						case 2:
							SyncPhaseA = IsFrontA ? -0.012566370614359173 : SyncPhaseA = 1.5582299561805375;
							SyncPhaseB = IsFrontA ? -0.025132741228718346 : SyncPhaseB = 3.11645991236107500;
							break;
						case 3:
							SyncPhaseA = IsFrontA ? -0.031415926535897934 : SyncPhaseA = 1.5393804002589986;
							SyncPhaseB = IsFrontA ? -0.062831853071795868 : SyncPhaseB = 3.078760800517997;
							break;
						case 4:
							SyncPhaseA = IsFrontA ? -0.062831853071795868 : SyncPhaseA = 1.5079644737231006;
							SyncPhaseB = IsFrontA ? -0.125663706143591740 : SyncPhaseB = 3.015928947446201;
							break;
						case 5:
							SyncPhaseA = IsFrontA ? -0.125663706143591740 : SyncPhaseA = 1.4451326206513049;
							SyncPhaseB = IsFrontA ? -0.251327412287183470 : SyncPhaseB = 2.8902652413026098;
							break;
						case 6:
							SyncPhaseA = IsFrontA ? -0.314159265358979340 : SyncPhaseA = 1.2566370614359172;
							SyncPhaseB = IsFrontA ? -0.628318530717958680 : SyncPhaseB = 2.5132741228718345;
							break;
						case 7:
							SyncPhaseA = IsFrontA ? -0.628318530717958680 : SyncPhaseA = 0.94247779607693793;
							SyncPhaseB = IsFrontA ? -1.256637061435917200 : SyncPhaseB = 1.8849555921538759;
							break;
						case 8:
							SyncPhaseA = IsFrontA ? -1.256637061435917200 : SyncPhaseA = 0.31415926535897931;
							SyncPhaseB = IsFrontA ? -2.513274122871834500 : SyncPhaseB = 0.62831853071795862;
							break;
						case 9:
							SyncPhaseA = IsFrontA ? 3.141592653589793 : SyncPhaseA = -1.5707963267948966;
							SyncPhaseB = IsFrontA ? 0.0 : SyncPhaseB = 3.141592653589793;
							break;
						default:
							SyncPhaseA = IsFrontA ? 0.0 : SyncPhaseA = 1.5707963267948966;
							SyncPhaseB = IsFrontA ? 0.0 : SyncPhaseB = 3.141592653589793;
							break;
					}
					BufferTX[6] = 0xFF;
					ScaledAmplitude = GainB * (AmplitudeB);
					if (IsDC_B)
					{
						// In DC, an unreachable B level only clears the flag and keeps the tabled
						// phases.
						if (SyncY < 2047.5 || SyncY > 2047.5 + 2 * ScaledAmplitude)
						{
							BufferTX[6] = 0;
							return;
						}
					}
					else
					{
						if (SyncY < 2047.5 - ScaledAmplitude || SyncY > 2047.5 + ScaledAmplitude)
						{
							BufferTX[6] = 0;
							SyncPhaseA = 360 * Rnd.NextDouble() * Math.PI / 180.0;
							SyncPhaseB = SyncPhaseA;
							return;
						}
					}
					return;
				#endregion
				case SynchroChannel.C:
					SyncPhaseA = 360 * Rnd.NextDouble() * Math.PI / 180.0;
					SyncPhaseB = SyncPhaseA;
					return;
				case SynchroChannel.D:
					SyncPhaseA = 360 * Rnd.NextDouble() * Math.PI / 180.0;
					SyncPhaseB = SyncPhaseA;
					return;
			}
		}

		/// <summary>
		/// Generates 1000 points so that a 500-point window, shifted by the pretrigger, always fits
		/// inside the data.
		/// </summary>
		private void OscilloscopeABCD()
		{
			#region Формируется массив данных
			int DataAmount = 1000;
			double Scale_A = GainA * AmplitudeA;
			double Scale_B = GainB * AmplitudeB;
			bool IsDCA = IsDC_A;
			bool IsDCB = IsDC_B;

			int[] TempValueA = new int[DataAmount];
			double[] TempValueB = new double[DataAmount];


			double Bias_A, Bias_B;
			for (int i = 0; i < DataAmount; i++)
			{
				// A completes TimeScale cycles per 499 samples, for example 10 cycles at code 13.
				// DC coupling lifts the midline so the wave sits between 2047.5 and 2047.5 +
				// 2·Scale_A.
				Bias_A = IsDCA ? 2047.5 + Scale_A : 2047.5;
				TempValueA[i] = (int)(Math.Round(Scale_A * Math.Sin(2 * Math.PI * TimeScale * i / 499.0 + SyncPhaseA) + Bias_A));

				// B takes the sign of a sine at twice A's frequency, which gives a ±Scale_B
				// square. An exact zero stays 0, so that sample sits on the midline.
				Bias_B = Scale_B * Math.Sin(4 * Math.PI * TimeScale * i / 499.0 + SyncPhaseB);

				if (Bias_B < 0) Bias_B = -Scale_B;
				if (Bias_B > 0) Bias_B = Scale_B;

				Bias_B += IsDCB ? 2047.5 + Scale_B : 2047.5;

				TempValueB[i] = Bias_B;
			}
			#endregion

			#region Формируется сигнал от выходного звена схемы
			double t5u = 2e-6; //(2 us)
			double t5nb = 0.16e-6;//(0.16 us)

			// Smoothing factor per sample: TimeScale 10 gives 0.992, which is nearly unfiltered,
			// while TimeScale 0.001 gives 0.0123. At fast sweeps this rounds B's edges.
			double tr = t5u * TimeScale / (t5nb + t5u * TimeScale);

			double[] TimeSignalB = new double[DataAmount];
			// The filter starts from the first generated value, so it does not ramp up from 0.
			TimeSignalB[0] = TempValueB[0];
			for (int n = 1; n < DataAmount; n++)
			{
				TimeSignalB[n] = TimeSignalB[n - 1] + tr * (TempValueB[n] - TimeSignalB[n - 1]);
			}

			int[] ValueB = new int[DataAmount];
			for (int i = 0; i < DataAmount; i++)
			{
				ValueB[i] = (int)Math.Round(TimeSignalB[i]);
			}
			#endregion

			// ZeroShift runs from 500 (no pretrigger) down to 0 (P = 500), so i + ZeroShift stays
			// within 0..999. Generated sample 499, where the phases put the trigger, lands at
			// output index P − 1; with P = 250 the window covers samples 250..749.
			int ZeroShift = 500 - PretriggerPoints; // сколько точек вышло за левую границу
			for (int i = 0; i < 500; i++)
			{
				// Uniform noise in [−2.5, 2.5) counts, drawn separately for each channel and
				// sample from the shared Rnd.
				double RndSmallA = 5.0 * Rnd.NextDouble() - 2.5;
				double RndSmallB = 5.0 * Rnd.NextDouble() - 2.5;
				double RndSmallAntiTriggerA = 5.0 * Rnd.NextDouble() - 2.5;
				double RndSmallAntiTriggerB = 5.0 * Rnd.NextDouble() - 2.5;

				int TA = (int)Math.Round(TempValueA[i + ZeroShift] + RndSmallA);
				int TB = (int)Math.Round(ValueB[i + ZeroShift] + RndSmallB);

				// C and D carry only midscale noise.
				int AntiTriggerA = (int)Math.Round(2047.5 + RndSmallAntiTriggerA);
				int AntiTriggerB = (int)Math.Round(2047.5 + RndSmallAntiTriggerB);

				if (TA < 0) TA = 0;
				if (TB < 0) TB = 0;
				if (AntiTriggerA < 0) AntiTriggerA = 0;
				if (AntiTriggerB < 0) AntiTriggerB = 0;
				if (TA > 4095) TA = 4095;
				if (TB > 4095) TB = 4095;
				if (AntiTriggerA > 4095) AntiTriggerA = 4095;
				if (AntiTriggerB > 4095) AntiTriggerB = 4095;


				// Record i takes 8 bytes at 0x60 + 8i and holds A, B, C and D as little-endian
				// words. The high byte is at most 0x0F because values are clamped to 4095.
				BufferTX[0x0060 + 8 * i + 0] = (byte)TA;
				BufferTX[0x0060 + 8 * i + 1] = (byte)((TA) >> 8);
				BufferTX[0x0060 + 8 * i + 2] = (byte)TB;
				BufferTX[0x0060 + 8 * i + 3] = (byte)((TB) >> 8);
				BufferTX[0x0060 + 8 * i + 4] = (byte)AntiTriggerA;
				BufferTX[0x0060 + 8 * i + 5] = (byte)((AntiTriggerA) >> 8);
				BufferTX[0x0060 + 8 * i + 6] = (byte)AntiTriggerB;
				BufferTX[0x0060 + 8 * i + 7] = (byte)((AntiTriggerB) >> 8);
			}
		}

		/// <summary>
		/// Builds a single 500-point curve on channel A, with noisy midscale on B, C and D, in the
		/// usual record layout. It leaves the header, BufferTX[6] and pacing to its caller.
		/// </summary>
		private void OscilloscopeABCD_Pressure720()
		{
			double[] TempValue = new double[500];
			#region Генерируем сигнал
			for (int i = 0; i < 500; i++)
			{
				double Shum1 = Rnd.NextDouble();
				double Shum2 = Rnd.NextDouble();
				double Shum3 = Rnd.NextDouble();
				double Shum4 = Rnd.NextDouble();

				if (i < 300)
				{
					// Two bell shapes of height 1, at i = 75 for the first 300 points and at i =
					// 400 after that; for example, i = 85 gives 1/(1 + 1·1.25) ≈ 0.44.
					TempValue[i] = 1 / (1 + ((i - 75.0) / 10.0) * ((i - 75.0) / 8.0));
				}
				else
				{
					TempValue[i] = 1 / (1 + ((i - 100.0 - 300) / 10.0) * ((i - 100.0 - 300) / 8.0));
				}

				// Adds +0.07 on 157..237 and 482..499, a 0.01 ripple with a 12-point period on
				// 157..279 and 482..499, and −0.03 on 91..155 and 416..480.
				if (i > 156 && i < 238 || i > 481)
				{
					TempValue[i] += 0.07;
				}
				if (i > 156 && i < 280 || i > 481)
				{
					TempValue[i] += 0.01 * Math.Sin(0.5235987755982988 * i);
				}
				if (i > 90 && i < 156 || i > 415 && i < 481)
				{
					TempValue[i] -= 0.03;
				}
			}
			#endregion

			#region Фильтрация сигнала НЧ
			// Zero-phase smoothing with c ≈ 0.438 turns the steps into ramps without moving the
			// peaks.
			TempValue = LowPassFilterBiDir(TempValue, 1.0, 0.08);
			#endregion
			#region Наложение шума, размещение данных в буфере TX
			for (int i = 0; i < 500; i++)
			{
				double RndSmallA = 20.0 * Rnd.NextDouble() - 10.0;
				double RndSmallB = 5.0 * Rnd.NextDouble() - 2.5;
				double RndSmallC = 5.0 * Rnd.NextDouble() - 2.5;
				double RndSmallD = 5.0 * Rnd.NextDouble() - 2.5;


				// A value of 1.0 maps to 1800 counts above midscale, so an unfiltered peak would
				// reach 3847.5 before the ±10 noise.
				int TA = (int)Math.Round(1800.0 * TempValue[i] + 2047.5 + RndSmallA);
				int TB = (int)Math.Round(2047.5 + RndSmallB);
				int TC = (int)Math.Round(2047.5 + RndSmallC);
				int TD = (int)Math.Round(2047.5 + RndSmallD);

				if (TA < 0) TA = 0;
				if (TB < 0) TB = 0;
				if (TC < 0) TC = 0;
				if (TD < 0) TD = 0;
				if (TA > 4095) TA = 4095;
				if (TB > 4095) TB = 4095;
				if (TC > 4095) TC = 4095;
				if (TD > 4095) TD = 4095;


				BufferTX[0x0060 + 8 * i + 0] = (byte)TA;
				BufferTX[0x0060 + 8 * i + 1] = (byte)((TA) >> 8);
				BufferTX[0x0060 + 8 * i + 2] = (byte)TB;
				BufferTX[0x0060 + 8 * i + 3] = (byte)((TB) >> 8);
				BufferTX[0x0060 + 8 * i + 4] = (byte)TC;
				BufferTX[0x0060 + 8 * i + 5] = (byte)((TC) >> 8);
				BufferTX[0x0060 + 8 * i + 6] = (byte)TD;
				BufferTX[0x0060 + 8 * i + 7] = (byte)((TD) >> 8);
			}
			#endregion
		}
		#endregion

		#region Методы для регистратора цифрового
		/// <summary>
		/// Opcode 3 in Stream mode rebuilds the whole record that later opcode-4 reads slice,
		/// restarts the slice counter and answers with a flat record. It does not sleep.
		/// </summary>
		private void StreamStart()
		{
			StreamCounter = 0;//номер текущей записи в буфере
			// StreamABCD increments this byte before each send, so 24 wraps to 0 and the first
			// slice is numbered 0.
			BufferTX[6] = 24;
			#region Формируются данные
			// The level toggles between −210 and +210 after random runs of about 100..600 points
			// (the first run too); adding 235 then gives levels of 25 and 445.
			double StreamLevel = -210;
			int StreamN = (int)Math.Round(500.0 * Rnd.NextDouble() + 100.0);
			for (int i = 0; i < StreamData.Length; i++)
			{
				if (i == StreamN)
				{
					StreamLevel = -StreamLevel;
					StreamN += (int)Math.Round(500.0 * Rnd.NextDouble() + 100.0);
				}
				//25 или 445
				StreamData[i] = StreamLevel + 235;
			}
			#region Фильтрация сигнала НЧ
			// c ≈ 0.0465 per pass, so each 420-count step becomes a ramp with a time constant of
			// about 21 points, run both ways so the ramps stay centred on the edges.
			StreamData = LowPassFilterBiDir(StreamData, 1.0, 0.005);
			#endregion
			#region Накладывается фликкер
			// For 100000 points the flicker uses 17 generators, so each value lies within ±8.5,
			// and the factor 5 makes that at most ±42.5 counts.
			double[] FlickerSignal = FlickerRNG(StreamData.Length);
			for (int i = 0; i < StreamData.Length; i++)
			{
				StreamData[i] += 5.0 * FlickerSignal[i];
			}
			#endregion
			// C ≈ 0.990, so each level step in the AC copy decays by about 1% per point and fades
			// over roughly 100 points.
			StreamDataHP = HighPassFilter(StreamData, 0.001, 1.5915);

			#endregion
			#region Размещение данных в буфере TX

			// Fills the reply body with midscale noise on all four channels, replacing the
			// previous capture.
			for (int i = 0; i < 500; i++)
			{
				double RndSmallA = 5.0 * Rnd.NextDouble() - 2.5;
				double RndSmallB = 5.0 * Rnd.NextDouble() - 2.5;
				double RndSmallC = 5.0 * Rnd.NextDouble() - 2.5;
				double RndSmallD = 5.0 * Rnd.NextDouble() - 2.5;

				int TA = (int)Math.Round(2047.5 + RndSmallA);
				int TB = (int)Math.Round(2047.5 + RndSmallB);
				int TC = (int)Math.Round(2047.5 + RndSmallC);
				int TD = (int)Math.Round(2047.5 + RndSmallD);

				if (TA < 0) TA = 0;
				if (TB < 0) TB = 0;
				if (TC < 0) TC = 0;
				if (TD < 0) TD = 0;
				if (TA > 4095) TA = 4095;
				if (TB > 4095) TB = 4095;
				if (TC > 4095) TC = 4095;
				if (TD > 4095) TD = 4095;


				BufferTX[0x0060 + 8 * i + 0] = (byte)TA;
				BufferTX[0x0060 + 8 * i + 1] = (byte)((TA) >> 8);
				BufferTX[0x0060 + 8 * i + 2] = (byte)TB;
				BufferTX[0x0060 + 8 * i + 3] = (byte)((TB) >> 8);
				BufferTX[0x0060 + 8 * i + 4] = (byte)TC;
				BufferTX[0x0060 + 8 * i + 5] = (byte)((TC) >> 8);
				BufferTX[0x0060 + 8 * i + 6] = (byte)TD;
				BufferTX[0x0060 + 8 * i + 7] = (byte)((TD) >> 8);
			}
			#endregion
		}
		/// <summary>
		/// Opcode 4 in Stream mode sends the next 20-record slice, then sleeps for a time set by
		/// the raw stream code in byte 7; for example, code 10 waits 200 ms and unknown codes wait
		/// 20 ms.
		/// </summary>
		private void StreamRead()
		{
			StreamReadInit();
			StreamABCD();
			int SleepTime;
			switch (BufferRX[7])
			{
				case 7: SleepTime = 10; break;
				case 8: SleepTime = 20; break;
				case 9: SleepTime = 100; break;
				case 10: SleepTime = 200; break;
				case 11: SleepTime = 400; break;
				case 12: SleepTime = 1000; break;
				case 13: SleepTime = 2000; break;
				default: SleepTime = 20; break;
			}
			Thread.Sleep(SleepTime);
		}
		private void StreamReadInit()
		{
			// Replaces the 500 that Read wrote just before dispatch, because a stream reply
			// carries 20 records.
			BufferTX[4] = 20;
			BufferTX[5] = 0;
			// A new stride would make the old counter point somewhere else in the array, so
			// slicing restarts at 0. StreamFrequency starts at 1 and TimeScaleStream at 5, so the
			// first read also resets unless the stride is 1.
			if (StreamFrequency != TimeScaleStream)
			{
				StreamFrequency = TimeScaleStream;
				StreamCounter = 0;//обнуление счетчика порций
			}
		}
		private void StreamABCD()
		{
			int TimeStep = (int)TimeScaleStream;//шаг по массиву StreamData

			int Scale = (int)TimeScaleStream;
			// 3936 = 4096 − 160 leaves room for 20 four-channel records of 8 bytes; two-channel
			// mode uses only the first 80 bytes of that area.
			int OffsetTX = 3936;
			switch (ChannelMode)
			{
				#region два канала
				// Two channels per record (4 bytes). For a mode other than 3 or 15 nothing is
				// written, but the counters below still advance.
				case 3:
					for (int i = 0; i < 20; i++)
					{
						int TA;
						if (IsDC_A)
						{
							// Slice k reads entries Stride·(20k + i), scaled by GainA around
							// 2047.5; at gain 4 the 445 level becomes 3827.5 counts.
							TA = (int)Math.Round(GainA * StreamData[TimeStep * (20 * StreamCounter + i)] + 2047.5);
						}
						else
						{
							TA = (int)Math.Round(GainA * StreamDataHP[TimeStep * (20 * StreamCounter + i)] + 2047.5);
						}
						double RndSmallB = 5.0 * Rnd.NextDouble() - 2.5;

						int TB = (int)Math.Round(2047.5 + RndSmallB);
						if (TA < 0) TA = 0;
						if (TB < 0) TB = 0;
						if (TA > 4095) TA = 4095;
						if (TB > 4095) TB = 4095;

						BufferTX[4 * i + OffsetTX] = (byte)TA;
						BufferTX[4 * i + OffsetTX + 1] = (byte)((TA) >> 8);
						BufferTX[4 * i + OffsetTX + 2] = (byte)TB;
						BufferTX[4 * i + OffsetTX + 3] = (byte)((TB) >> 8);
					}
					break;
				#endregion
				#region все 4 канала выбраны
				// All four channels, 8 bytes per record; B, C and D carry midscale noise.
				case 15:
					for (int i = 0; i < 20; i++)
					{
						int TA;
						if (IsDC_A)
						{
							TA = (int)Math.Round(GainA * StreamData[TimeStep * (20 * StreamCounter + i)] + 2047.5);
						}
						else
						{
							TA = (int)Math.Round(GainA * StreamDataHP[TimeStep * (20 * StreamCounter + i)] + 2047.5);
						}

						double RndSmallB = 5.0 * Rnd.NextDouble() - 2.5;
						double RndSmallC = 5.0 * Rnd.NextDouble() - 2.5;
						double RndSmallD = 5.0 * Rnd.NextDouble() - 2.5;

						int TB = (int)Math.Round(2047.5 + RndSmallB);
						int TC = (int)Math.Round(2047.5 + RndSmallC);
						int TD = (int)Math.Round(2047.5 + RndSmallD);

						if (TA < 0) TA = 0;
						if (TB < 0) TB = 0;
						if (TC < 0) TC = 0;
						if (TD < 0) TD = 0;
						if (TA > 4095) TA = 4095;
						if (TB > 4095) TB = 4095;
						if (TC > 4095) TC = 4095;
						if (TD > 4095) TD = 4095;


						BufferTX[8 * i + OffsetTX] = (byte)TA;
						BufferTX[8 * i + OffsetTX + 1] = (byte)((TA) >> 8);
						BufferTX[8 * i + OffsetTX + 2] = (byte)TB;
						BufferTX[8 * i + OffsetTX + 3] = (byte)((TB) >> 8);
						BufferTX[8 * i + OffsetTX + 4] = (byte)TC;
						BufferTX[8 * i + OffsetTX + 5] = (byte)((TC) >> 8);
						BufferTX[8 * i + OffsetTX + 6] = (byte)TD;
						BufferTX[8 * i + OffsetTX + 7] = (byte)((TD) >> 8);
					}
					break;
				#endregion
			}

			// Wrapping at 5000/stride keeps the index below 100000. For stride 5 it wraps at 1000,
			// giving a last index of 5·(20·999 + 19) = 99995; stride 1 reaches 99999.
			StreamCounter++;
			if (StreamCounter >= 5000 / (Scale))
			{
				StreamCounter = 0;
			}
			// The slice number cycles through 25 values; after 24 it returns to 0.
			BufferTX[6]++;
			if (BufferTX[6] < 0 || BufferTX[6] >= 25)//номер текущей записи в буфере
			{
				BufferTX[6] = 0;
			}
		}
		#endregion

		#region Методы для медленно меняющихся
		/// <summary>
		/// Opcode 1 in SlowVariable mode emits one point per call, then sleeps a fixed 60 ms
		/// regardless of the time-scale codes.
		/// </summary>
		private void SlowVariable()
		{
			SlowVariableABCD();
			Thread.Sleep(60);
		}
		/// <summary>
		/// Writes the same channel-A value into all 500 records, so each reply is a flat line at
		/// the next point of the curve.
		/// </summary>
		private void SlowVariableABCD()
		{
			for (int i = 0; i < 500; i++)
			{
				int TA;
				if (IsDC_A)
				{
					// DC coupling reads the raw curve: at gain 1 and point 0 that is 400 + 2047.5,
					// which rounds to 2448.
					TA = (int)Math.Round(GainA * SlowVariableData[SlowVariableCounter] + 2047.5);
				}
				else
				{
					TA = (int)Math.Round(GainA * SlowVariableDataHP[SlowVariableCounter] + 2047.5);
				}

				// B, C and D are a fixed 2047 with no noise.
				int TB = 2047;
				int TC = 2047;
				int TD = 2047;

				#region Возможно, надо перекрыть диапазон
				if (TA < 0) TA = 0;
				if (TA > 4095) TA = 4095;
				BufferTX[8 * i + 0x0060 + 0] = (byte)TA;
				BufferTX[8 * i + 0x0060 + 1] = (byte)((TA) >> 8);

				BufferTX[8 * i + 0x0060 + 2] = (byte)TB;
				BufferTX[8 * i + 0x0060 + 3] = (byte)((TB) >> 8);
				BufferTX[8 * i + 0x0060 + 4] = (byte)TC;
				BufferTX[8 * i + 0x0060 + 5] = (byte)((TC) >> 8);
				BufferTX[8 * i + 0x0060 + 6] = (byte)TD;
				BufferTX[8 * i + 0x0060 + 7] = (byte)((TD) >> 8);

				if (TA < 0) TA = 0;
				if (TA > 4095) TA = 4095;

				BufferTX[8 * i + 0x0060 + 0] = (byte)TA;
				BufferTX[8 * i + 0x0060 + 1] = (byte)((TA) >> 8);
				#endregion
			}
			// Advances once per call, and only SlowVariableReset puts it back to 0. The arrays
			// hold 100000 points, so a reset is needed before that many calls.
			SlowVariableCounter++;
		}
		#endregion

		#region Методы для Multimeter
		private void MultimeterStart()
		{
			StreamCounter = 0;//номер текущей записи в буфере
			// Same start protocol as StreamStart: counter 0, and byte 6 at 24 so the first slice
			// is numbered 0.
			BufferTX[6] = 24;
			#region Формируются данные
			double StreamLevel = -210;
			int StreamN = (int)Math.Round(500.0 * Rnd.NextDouble() + 100.0);
			for (int i = 0; i < MultimeterData1.Length; i++)
			{
				if (i == StreamN)
				{
					StreamLevel = -StreamLevel;
					StreamN += (int)Math.Round(500.0 * Rnd.NextDouble() + 100.0);
				}
				//25 или 445
				MultimeterData1[i] = StreamLevel + 235;
			}
			#region Накладывается фликкер
			double[] FlickerSignal = FlickerRNG(MultimeterData1.Length);
			for (int i = 0; i < MultimeterData1.Length; i++)
			{
				MultimeterData1[i] += 5.0 * FlickerSignal[i];
			}
			#endregion
			#region Формируется синусоида
			for (int i = 0; i < MultimeterData2.Length; i++)
			{
				// A 952-count sine with 20 cycles over 100000 points, so one cycle takes 5000
				// points, or 50 slices at stride 5.
				MultimeterData2[i] = 952.0 * Math.Sin(2.0 * Math.PI * i * 20.0 / 100000.0);
			}
			#endregion
			#endregion
			#region Размещение данных в буфере TX
			for (int i = 0; i < 500; i++)
			{
				double RndSmallA = 5.0 * Rnd.NextDouble() - 2.5;
				double RndSmallB = 5.0 * Rnd.NextDouble() - 2.5;
				double RndSmallC = 5.0 * Rnd.NextDouble() - 2.5;
				double RndSmallD = 5.0 * Rnd.NextDouble() - 2.5;

				int TA = (int)Math.Round(2047.5 + RndSmallA);
				int TB = (int)Math.Round(2047.5 + RndSmallB);
				int TC = (int)Math.Round(2047.5 + RndSmallC);
				int TD = (int)Math.Round(2047.5 + RndSmallD);

				if (TA < 0) TA = 0;
				if (TB < 0) TB = 0;
				if (TC < 0) TC = 0;
				if (TD < 0) TD = 0;
				if (TA > 4095) TA = 4095;
				if (TB > 4095) TB = 4095;
				if (TC > 4095) TC = 4095;
				if (TD > 4095) TD = 4095;


				BufferTX[0x0060 + 8 * i + 0] = (byte)TA;
				BufferTX[0x0060 + 8 * i + 1] = (byte)((TA) >> 8);
				BufferTX[0x0060 + 8 * i + 2] = (byte)TB;
				BufferTX[0x0060 + 8 * i + 3] = (byte)((TB) >> 8);
				BufferTX[0x0060 + 8 * i + 4] = (byte)TC;
				BufferTX[0x0060 + 8 * i + 5] = (byte)((TC) >> 8);
				BufferTX[0x0060 + 8 * i + 6] = (byte)TD;
				BufferTX[0x0060 + 8 * i + 7] = (byte)((TD) >> 8);
			}
			#endregion
		}
		/// <summary>
		/// Opcode 4 in Multimeter mode uses the same pacing table as StreamRead.
		/// </summary>
		private void MultimeterRead()
		{
			MultimeterReadInit();
			MultimeterABCD();
			int SleepTime;
			switch (BufferRX[7])
			{
				case 7: SleepTime = 10; break;
				case 8: SleepTime = 20; break;
				case 9: SleepTime = 100; break;
				case 10: SleepTime = 200; break;
				case 11: SleepTime = 400; break;
				case 12: SleepTime = 1000; break;
				case 13: SleepTime = 2000; break;
				default: SleepTime = 20; break;
			}
			Thread.Sleep(SleepTime);
		}
		/// <summary>
		/// Same header override and stride-change reset as StreamReadInit, using the same counter.
		/// </summary>
		private void MultimeterReadInit()
		{
			BufferTX[4] = 20;
			BufferTX[5] = 0;
			if (StreamFrequency != TimeScaleStream)
			{
				StreamFrequency = TimeScaleStream;
				StreamCounter = 0;//обнуление счетчика порций
			}
		}
		/// <summary>
		/// Builds a 20-record four-channel slice at the same offset and indexes as StreamABCD,
		/// always four-channel whatever ChannelMode holds.
		/// </summary>
		private void MultimeterABCD()
		{
			int TimeStep = (int)TimeScaleStream;//шаг по массивам данных
			int OffsetTX = 3936;

			for (int i = 0; i < 20; i++)
			{
				double RndSmallA = 20.0 * Rnd.NextDouble() - 10.0;
				// A fixed level of 1298 counts per unit gain: 3345.5 ± 10 at gain 1, and clamped
				// to 4095 from gain 2 up.
				int TA = (int)Math.Round(GainA * 1298.0 + 2047.5 + RndSmallA);

				// B is the raw square, with no AC/DC choice and no added noise.
				int TB = (int)Math.Round(GainB * MultimeterData1[TimeStep * (20 * StreamCounter + i)] + 2047.5);
				double RndSmallC = 20.0 * Rnd.NextDouble() - 10.0;
				double RndSmallD = 20.0 * Rnd.NextDouble() - 10.0;

				// C is the sine plus ±10 noise; at gain 2 its peaks sit 1904 counts from midscale
				// and still fit, and from gain 4 they clamp.
				int TC = (int)Math.Round(GainC * MultimeterData2[TimeStep * (20 * StreamCounter + i)] + 2047.5 + RndSmallC);
				// D is a fixed 461 counts per unit gain, which gives 2508.5 ± 10 at gain 1.
				int TD = (int)Math.Round(GainD * (461) + 2047.5 + RndSmallD);

				#region Возможно, надо перекрыть диапазон
				if (TA < 0) TA = 0;
				if (TB < 0) TB = 0;
				if (TC < 0) TC = 0;
				if (TD < 0) TD = 0;
				if (TA > 4095) TA = 4095;
				if (TB > 4095) TB = 4095;
				if (TC > 4095) TC = 4095;
				if (TD > 4095) TD = 4095;
				#endregion

				BufferTX[8 * i + OffsetTX + 0] = (byte)TA;
				BufferTX[8 * i + OffsetTX + 1] = (byte)((TA) >> 8);
				BufferTX[8 * i + OffsetTX + 2] = (byte)TB;
				BufferTX[8 * i + OffsetTX + 3] = (byte)((TB) >> 8);
				BufferTX[8 * i + OffsetTX + 4] = (byte)TC;
				BufferTX[8 * i + OffsetTX + 5] = (byte)((TC) >> 8);
				BufferTX[8 * i + OffsetTX + 6] = (byte)TD;
				BufferTX[8 * i + OffsetTX + 7] = (byte)((TD) >> 8);
			}
			// Same wrap rule as StreamABCD. The counter is shared, so switching between Stream and
			// Multimeter reads continues from the other mode's position unless a start or a stride
			// change resets it.
			StreamCounter++;
			if (StreamCounter >= 5000 / (TimeStep))
			{
				StreamCounter = 0;
			}
			BufferTX[6]++;
			if (BufferTX[6] < 0 || BufferTX[6] >= 25)//номер текущей записи в буфере
			{
				BufferTX[6] = 0;
			}
		}
		#endregion

		#region Методы для искроскопа
		/// <summary>
		/// The auto, free and single sparkscope entries run the same capture and pacing; free
		/// running is decided inside SparkscopeABCD by SynchroMode, not by which entry was
		/// dispatched.
		/// </summary>
		private void SparkscopeAuto()
		{
			SparkscopeABCD();
			int SleepTime;
			switch (BufferRX[6])
			{
				case 15: SleepTime = 50; break;
				case 16: SleepTime = 100; break;
				case 17: SleepTime = 200; break;
				case 18: SleepTime = 500; break;
				case 19: SleepTime = 1000; break;
				case 20: SleepTime = 2000; break;
				default: SleepTime = 30; break;
			}
			Thread.Sleep(SleepTime);
		}
		private void SparkscopeFree()
		{
			SparkscopeABCD();
			int SleepTime;
			switch (BufferRX[6])
			{
				case 15: SleepTime = 50; break;//работа при больших разверках замедляется
				case 16: SleepTime = 100; break;
				case 17: SleepTime = 200; break;
				case 18: SleepTime = 500; break;
				case 19: SleepTime = 1000; break;
				case 20: SleepTime = 2000; break;
				default: SleepTime = 30; break;
			}
			Thread.Sleep(SleepTime);
		}
		private void SparkscopeSingle()
		{
			SparkscopeABCD();
			int SleepTime;
			switch (BufferRX[6])
			{
				case 15: SleepTime = 50; break;
				case 16: SleepTime = 100; break;
				case 17: SleepTime = 200; break;
				case 18: SleepTime = 500; break;
				case 19: SleepTime = 1000; break;
				case 20: SleepTime = 2000; break;
				default: SleepTime = 30; break;
			}
			Thread.Sleep(SleepTime);
		}
		/// <summary>
		/// Builds a 500-point view of the injector (A) and current (D) waveforms. It scales them,
		/// optionally removes DC, finds a trigger, peak-decimates into frames padded to 20000 raw
		/// samples, chains jittered frames for long sweeps, then cuts 500 points around the
		/// trigger.
		/// </summary>
		private void SparkscopeABCD()
		{
			#region Масштабирование сигналов форсунки и тока
			// At gain 1 the injector deviation is halved and the current deviation divided by 200;
			// both keep the raw 2047.0 zero at 2047.5.
			double ScaleA = 0.5 * GainA;
			double ScaleD = 0.005 * GainD;
			double[] SignalA = new double[4000];
			double[] SignalD = new double[4000];
			for (int i = 0; i < 4000; i++)
			{
				SignalA[i] = ScaleA * (InjectorData[i] - 2047.0) + 2047.5;
				SignalD[i] = ScaleD * (CurrentData[i] - 2047.0) + 2047.5;
			}
			#endregion

			#region Удаление постоянной составляющей для режима AC
			double SumA = 0;
			double SumD = 0;
			for (int i = 0; i < 4000; i++)
			{
				SumA += SignalA[i];
				SumD += SignalD[i];
			}
			// The mean is taken over a 20000-sample frame, where the 4000 real samples are joined
			// by 16000 copies of the first sample, as in the padded frames below. Subtracting
			// MeanA − 2047.5 puts that frame mean at midscale.
			double MeanA = (SumA + 16000.0 * SignalA[0]) / 20000.0;
			double MeanD = (SumD + 16000.0 * SignalD[0]) / 20000.0;
			if (!IsDC_A)
			{
				for (int i = 0; i < 4000; i++)
				{
					SignalA[i] -= MeanA - 2047.5;
				}
			}
			if (!IsDC_D)
			{
				for (int i = 0; i < 4000; i++)
				{
					SignalD[i] -= MeanD - 2047.5;
				}
			}
			#endregion

			#region Поиск точки синхронизации
			// An untriggered capture is centred on raw sample 1999, the middle of the 4000-sample
			// waveform.
			bool IsTriggered = false;
			int TriggerIndex = 1999;
			switch (SyncChannel)
			{
				case SynchroChannel.A:
					// Only A and D are searched; with B or C selected, IsTriggered stays false.
					// The scan stops at the first i whose neighbours straddle SyncY.
					for (int i = 1; i < 3999; i++)
					{
						if (IsFrontA)
						{
							// Rising means the previous sample is below the level and the next one
							// is at or above it; the falling test mirrors this.
							if (SyncY > SignalA[i - 1] && SyncY <= SignalA[i + 1])
							{
								IsTriggered = true;
								TriggerIndex = i;
								break;
							}
						}
						else if (SyncY > SignalA[i + 1] && SyncY <= SignalA[i - 1])
						{
							IsTriggered = true;
							TriggerIndex = i;
							break;
						}
					}
					break;
				// D is searched the same way, with its edge chosen by IsFrontD.
				case SynchroChannel.D:
					for (int i = 1; i < 3999; i++)
					{
						if (IsFrontD)
						{
							if (SyncY > SignalD[i - 1] && SyncY <= SignalD[i + 1])
							{
								IsTriggered = true;
								TriggerIndex = i;
								break;
							}
						}
						else if (SyncY > SignalD[i + 1] && SyncY <= SignalD[i - 1])
						{
							IsTriggered = true;
							TriggerIndex = i;
							break;
						}
					}
					break;
			}
			// Free mode discards any trigger found above.
			if (this.SynchroMode == SynchroMode.Free)
			{
				IsTriggered = false;
				TriggerIndex = 1999;
			}
			// The status byte is 255 for a triggered capture and 0 otherwise.
			BufferTX[6] = IsTriggered ? (byte)255 : (byte)0;
			#endregion

			#region Прореживание по максимумам
			// Each output point stands for (int)TimeScale raw samples, so at TimeScale 10 a frame
			// is 2000 points and the waveform 400. TimeScale must be at least 1: a smaller value
			// casts to 0 and these integer divisions throw DivideByZeroException.
			int FrameLength = 20000 / (int)TimeScale;
			int PeakLength = 4000 / (int)TimeScale;
			double[] PeakA = new double[PeakLength];
			double[] PeakD = new double[PeakLength];
			for (int n = 0; n < PeakLength; n++)
			{
				double MaxA = double.MinValue;
				double MaxD = double.MinValue;
				// Keeping the maximum of each block lets narrow spikes survive decimation; at
				// TimeScale 1 the samples are copied unchanged.
				for (int i = (int)TimeScale * n; i < (int)TimeScale * (n + 1); i++)
				{
					if (SignalA[i] > MaxA) MaxA = SignalA[i];
					if (SignalD[i] > MaxD) MaxD = SignalD[i];
				}
				PeakA[n] = MaxA;
				PeakD[n] = MaxD;
			}
			// At the two longest sweeps one block covers 1000 or 2000 raw samples, and the block
			// that contains sample 1997 takes that sample's own value.
			if ((int)TimeScale == 1000) PeakA[1] = SignalA[1997];
			if ((int)TimeScale == 2000) PeakA[0] = SignalA[1997];
			#endregion

			#region Формирование кадров
			// The reference frame centres the decimated waveform and pads it with the first raw
			// sample; at TimeScale 10 the waveform occupies 800..1199 of 2000.
			double[] FrameA = new double[FrameLength];
			double[] FrameD = new double[FrameLength];
			for (int i = 0; i < FrameLength; i++)
			{
				int Start = (FrameLength - PeakLength) / 2;
				int End = Start + PeakLength;
				FrameA[i] = i >= Start && i < End ? PeakA[i - Start] : SignalA[0];
				FrameD[i] = i >= Start && i < End ? PeakD[i - Start] : SignalD[0];
			}

			// Longer sweeps chain frames so the 500-point window can span several events; for
			// example, 51 frames of 20 points at TimeScale 1000 give 1020 points.
			int FrameCount;
			switch ((int)TimeScale)
			{
				case 50: FrameCount = 3; break;
				case 100: FrameCount = 5; break;
				case 200: FrameCount = 11; break;
				case 500: FrameCount = 25; break;
				case 1000: FrameCount = 51; break;
				case 2000: FrameCount = 101; break;
				default: FrameCount = 1; break;
			}

			int SweepLength = FrameCount * FrameLength;
			double[] SweepA = new double[SweepLength];
			double[] SweepD = new double[SweepLength];
			for (int k = 0; k < FrameCount; k++)
			{
				// Every other frame starts at a random offset within ±PeakLength/10 of centre,
				// with the upper bound exclusive. From TimeScale 500 on, PeakLength is below 10,
				// both bounds are equal, Random.Next returns that value and there is no jitter.
				int Start = Rnd.Next((FrameLength - PeakLength) / 2 - PeakLength / 10, (FrameLength - PeakLength) / 2 + PeakLength / 10);
				int End = Start + PeakLength;
				double[] JitterA = new double[FrameLength];
				double[] JitterD = new double[FrameLength];
				for (int i = 0; i < FrameLength; i++)
				{
					JitterA[i] = i >= Start && i < End ? PeakA[i - Start] : SignalA[0];
					JitterD[i] = i >= Start && i < End ? PeakD[i - Start] : SignalD[0];
				}
				// The middle frame, FrameCount/2, uses the unjittered copy, so the event stays
				// where the index formula below expects it.
				if (k == FrameCount / 2)
				{
					for (int i = 0; i < FrameLength; i++)
					{
						SweepA[FrameLength * k + i] = FrameA[i];
						SweepD[FrameLength * k + i] = FrameD[i];
					}
				}
				else
				{
					for (int i = 0; i < FrameLength; i++)
					{
						SweepA[FrameLength * k + i] = JitterA[i];
						SweepD[FrameLength * k + i] = JitterD[i];
					}
				}
			}
			#endregion

			#region Выборка 500 точек
			// Maps the raw trigger into the sweep: +8000 is the waveform's offset inside its
			// padded frame, +20000·(FrameCount − 1)/2 skips the earlier frames, and the division
			// decimates. For example, at TimeScale 10 with a trigger at 1500 and P = 250: (1500 +
			// 8000)/10 = 950, so the window runs 700..1199 and the event lands at index P.
			TriggerIndex = IsTriggered
				? (int)Math.Round((TriggerIndex + 8000 + 20000 * (FrameCount - 1) / 2) / TimeScale) - PretriggerPoints
				: (int)Math.Round((TriggerIndex + 8000 + 20000 * (FrameCount - 1) / 2) / TimeScale);
			double[] OutA = new double[500];
			double[] OutD = new double[500];
			if (IsTriggered)
			{
				for (int i = 0; i < 500; i++)
				{
					int Index = TriggerIndex + i;
					OutA[i] = SweepA[Index];
					OutD[i] = SweepD[Index];
				}
			}
			else
			{
				// Untriggered: the window is centred on sample 1999 and slid left by a random
				// 0..499 points; at TimeScale 10 that is indices 1000 − Shift..1499 − Shift, so
				// the waveform drifts between calls.
				int Shift = Rnd.Next(500);
				for (int i = 0; i < 500; i++)
				{
					int Index = TriggerIndex - Shift + i;
					OutA[i] = SweepA[Index];
					OutD[i] = SweepD[Index];
				}
			}
			#endregion

			#region Размещение данных в буфере TX
			// A and D get ±5 noise; B and C are midscale with ±2.5.
			for (int i = 0; i < 500; i++)
			{
				double RndSmallA = 10.0 * Rnd.NextDouble() - 5.0;
				double RndSmallB = 5.0 * Rnd.NextDouble() - 2.5;
				double RndSmallC = 5.0 * Rnd.NextDouble() - 2.5;
				double RndSmallD = 10.0 * Rnd.NextDouble() - 5.0;

				int TA = (int)Math.Round(OutA[i] + RndSmallA);
				int TB = (int)Math.Round(2047.5 + RndSmallB);
				int TC = (int)Math.Round(2047.5 + RndSmallC);
				int TD = (int)Math.Round(OutD[i] + RndSmallD);

				if (TA < 0) TA = 0;
				if (TB < 0) TB = 0;
				if (TC < 0) TC = 0;
				if (TD < 0) TD = 0;
				if (TA > 4095) TA = 4095;
				if (TB > 4095) TB = 4095;
				if (TC > 4095) TC = 4095;
				if (TD > 4095) TD = 4095;

				BufferTX[0x0060 + 8 * i + 0] = (byte)TA;
				BufferTX[0x0060 + 8 * i + 1] = (byte)((TA) >> 8);
				BufferTX[0x0060 + 8 * i + 2] = (byte)TB;
				BufferTX[0x0060 + 8 * i + 3] = (byte)((TB) >> 8);
				BufferTX[0x0060 + 8 * i + 4] = (byte)TC;
				BufferTX[0x0060 + 8 * i + 5] = (byte)((TC) >> 8);
				BufferTX[0x0060 + 8 * i + 6] = (byte)TD;
				BufferTX[0x0060 + 8 * i + 7] = (byte)((TD) >> 8);
			}
			#endregion
		}
		#endregion

		#region Методы для распределителя
		/// <summary>
		/// Opcode 11 fills all four channels from the spark waveform, then sleeps 50 to 200 ms
		/// depending on the time-scale code.
		/// </summary>
		private void Distributor()
		{
			DistributorABCD();
			int SleepTime;
			switch (BufferRX[6])
			{
				case 10: SleepTime = 50; break;
				case 11: SleepTime = 50; break;
				case 12: SleepTime = 50; break;
				case 13: SleepTime = 50; break;
				case 14: SleepTime = 100; break;
				case 15: SleepTime = 200; break;
				default: SleepTime = 50; break;
			}
			Thread.Sleep(SleepTime);
		}
		/// <summary>
		/// Draws each channel from SparkData either locked to the pretrigger point or at random
		/// positions, adds smoothed flicker noise and small gain spreads, and reports a randomized
		/// period in bytes 24..27.
		/// </summary>
		private void DistributorABCD()
		{
			double Scale = 0.05 * GainA;
			double[] SignalA = new double[500];
			double[] SignalB = new double[500];
			double[] SignalC = new double[500];
			double[] SignalD = new double[500];
			bool IsSynchronized;

			#region Формирование искровых сигналов
			// Sync window, 1200 counts per unit of Scale above midscale: at GainA 1 (Scale 0.05)
			// SyncY must lie strictly between 2047.5 and 2107.5, and at GainA 20 up to 3247.5.
			if (SyncY > 2047.5 && SyncY < 2047.5 + Scale * 1200.0)
			{
				IsSynchronized = true;
				for (int i = 0; i < 500; i++)
				{
					// Steps through SparkData by TimeScale so output sample P reads entry 24999,
					// the middle of the fragment; at TimeScale 10 with P = 250, i = 0 reads 22499
					// and i = 499 reads 27489.
					int Index = (int)TimeScale * (i - PretriggerPoints) + 24999;
					SignalA[i] = Scale * (SparkData[Index] - 2047.0) + 2047.5;
					SignalB[i] = SignalA[i];
					SignalC[i] = SignalA[i];
					SignalD[i] = SignalA[i];
				}
			}
			else
			{
				IsSynchronized = false;
				double[] Spark = new double[500];
				for (int i = 0; i < 500; i++)
				{
					// Unsynchronized: the spark is centred at sample 250 instead of P.
					int Index = (int)TimeScale * (i - 250) + 24999;
					Spark[i] = Scale * (SparkData[Index] - 2047.0) + 2047.5;
				}
				// Adds a random dip of 600..1200 × Scale at the centre of the spark.
				Spark[250] -= Scale * (600.0 + 600.0 * Rnd.NextDouble());
				// Pads the spark into 2000 midscale points (the spark at 750..1249, its centre at
				// 1000). A random 500-point window per channel then shows it partly, fully or not
				// at all; a shift of up to 1499 keeps every index at or below 1998.
				double[] SparkWide = new double[2000];
				for (int i = 0; i < SparkWide.Length; i++)
				{
					if (i > 749 && i < 1250)
					{
						SparkWide[i] = Spark[i - 750];
					}
					else
					{
						SparkWide[i] = 2047.5;
					}
				}
				int ShiftA = Rnd.Next(1500);
				int ShiftB = Rnd.Next(1500);
				int ShiftC = Rnd.Next(1500);
				int ShiftD = Rnd.Next(1500);
				for (int i = 0; i < 500; i++)
				{
					SignalA[i] = SparkWide[i + ShiftA];
					SignalB[i] = SparkWide[i + ShiftB];
					SignalC[i] = SparkWide[i + ShiftC];
					SignalD[i] = SparkWide[i + ShiftD];
				}
			}
			#endregion

			#region Шум
			// One 2000-point flicker sequence, smoothed both ways with c ≈ 0.089, is cut into four
			// 500-point pieces so each channel gets different noise.
			double[] Flicker = LowPassFilterBiDir(FlickerRNG(2000), 1.0, 0.01);
			double[] NoiseA = new double[500];
			double[] NoiseB = new double[500];
			double[] NoiseC = new double[500];
			double[] NoiseD = new double[500];
			for (int i = 0; i < 500; i++)
			{
				NoiseA[i] = Scale * Flicker[i];
				NoiseB[i] = Scale * Flicker[i + 500];
				NoiseC[i] = Scale * Flicker[i + 1000];
				NoiseD[i] = Scale * Flicker[i + 1500];
			}
			// Per-channel gain between 0.995 and 1.005, so the four copies of the spark differ
			// slightly.
			double SpreadA = 0.01 * Rnd.NextDouble() + 0.995;
			double SpreadB = 0.01 * Rnd.NextDouble() + 0.995;
			double SpreadC = 0.01 * Rnd.NextDouble() + 0.995;
			double SpreadD = 0.01 * Rnd.NextDouble() + 0.995;
			#endregion

			#region Размещение данных в буфере TX
			for (int i = 0; i < 500; i++)
			{
				double ValueA = SpreadA * SignalA[i] + 5.0 * NoiseA[i];
				double ValueB = SpreadB * SignalB[i] + 5.0 * NoiseB[i];
				double ValueC = SpreadC * SignalC[i] + 5.0 * NoiseC[i];
				double ValueD = SpreadD * SignalD[i] + 5.0 * NoiseD[i];
				// At output index P a synchronized capture gets an extra dip: up to 100 × Scale
				// for a rising setting, or 600..1200 × Scale for a falling one. IsFrontA decides
				// for all four channels.
				if (i == PretriggerPoints && IsSynchronized)
				{
					if (IsFrontA)
					{
						ValueA -= 100.0 * Scale * Rnd.NextDouble();
						ValueB -= 100.0 * Scale * Rnd.NextDouble();
						ValueC -= 100.0 * Scale * Rnd.NextDouble();
						ValueD -= 100.0 * Scale * Rnd.NextDouble();
					}
					else
					{
						ValueA -= Scale * (600.0 + 600.0 * Rnd.NextDouble());
						ValueB -= Scale * (600.0 + 600.0 * Rnd.NextDouble());
						ValueC -= Scale * (600.0 + 600.0 * Rnd.NextDouble());
						ValueD -= Scale * (600.0 + 600.0 * Rnd.NextDouble());
					}
				}
				// After P, for 1000/(int)TimeScale points (100 at TimeScale 10), the noise is
				// boosted by 10 × Scale. A TimeScale below 1 casts to 0 and this division throws
				// DivideByZeroException.
				if (i > PretriggerPoints && i < PretriggerPoints + 1000 / (int)TimeScale)
				{
					ValueA += 10.0 * Scale * NoiseA[i];
					ValueB += 10.0 * Scale * NoiseB[i];
					ValueC += 10.0 * Scale * NoiseC[i];
					ValueD += 10.0 * Scale * NoiseD[i];
				}
				int TA = (int)Math.Round(ValueA);
				int TB = (int)Math.Round(ValueB);
				int TC = (int)Math.Round(ValueC);
				int TD = (int)Math.Round(ValueD);

				if (TA < 0) TA = 0;
				if (TB < 0) TB = 0;
				if (TC < 0) TC = 0;
				if (TD < 0) TD = 0;
				if (TA > 4095) TA = 4095;
				if (TB > 4095) TB = 4095;
				if (TC > 4095) TC = 4095;
				if (TD > 4095) TD = 4095;

				BufferTX[0x0060 + 8 * i + 0] = (byte)TA;
				BufferTX[0x0060 + 8 * i + 1] = (byte)((TA) >> 8);
				BufferTX[0x0060 + 8 * i + 2] = (byte)TB;
				BufferTX[0x0060 + 8 * i + 3] = (byte)((TB) >> 8);
				BufferTX[0x0060 + 8 * i + 4] = (byte)TC;
				BufferTX[0x0060 + 8 * i + 5] = (byte)((TC) >> 8);
				BufferTX[0x0060 + 8 * i + 6] = (byte)TD;
				BufferTX[0x0060 + 8 * i + 7] = (byte)((TD) >> 8);
			}
			// The status byte is set to 1 whether or not the capture is synchronized.
			BufferTX[6] = 1;
			#endregion

			#region Период искрообразования
			// The period is 8.64e9 divided by four times a random integer in 840..869; for
			// example, 850 gives 2541176, stored little-endian in bytes 24..27.
			int Period = (int)Math.Round(8.64e9 / (4.0 * Rnd.Next(840, 870)));
			BufferTX[24] = (byte)Period;
			BufferTX[25] = (byte)(Period >> 8);
			BufferTX[26] = (byte)(Period >> 16);
			BufferTX[27] = (byte)(Period >> 24);
			#endregion
		}
		#endregion

		#region Методы для DIS (парная искра)
		/// <summary>
		/// Opcode 12 uses the same generator with C and D mirrored and twice the period; its pacing
		/// table gives 100 ms for codes 14 and 15.
		/// </summary>
		private void WastedSpark()
		{
			WastedSparkABCD();
			int SleepTime;
			switch (BufferRX[6])
			{
				case 10: SleepTime = 50; break;
				case 11: SleepTime = 50; break;
				case 12: SleepTime = 50; break;
				case 13: SleepTime = 50; break;
				case 14: SleepTime = 100; break;
				case 15: SleepTime = 100; break;
				default: SleepTime = 50; break;
			}
			Thread.Sleep(SleepTime);
		}
		/// <summary>
		/// Built the same way as DistributorABCD, but it does not set BufferTX[6], so that byte
		/// keeps whatever the previous reply left there.
		/// </summary>
		private void WastedSparkABCD()
		{
			double Scale = 0.05 * GainA;
			double[] SignalA = new double[500];
			double[] SignalB = new double[500];
			double[] SignalC = new double[500];
			double[] SignalD = new double[500];
			bool IsSynchronized;

			#region Формирование искровых сигналов
			if (SyncY > 2047.5 && SyncY < 2047.5 + Scale * 1200.0)
			{
				IsSynchronized = true;
				for (int i = 0; i < 500; i++)
				{
					int Index = (int)TimeScale * (i - PretriggerPoints) + 24999;
					SignalA[i] = Scale * (SparkData[Index] - 2047.0) + 2047.5;
					SignalB[i] = SignalA[i];
					SignalC[i] = SignalA[i];
					SignalD[i] = SignalA[i];
				}
			}
			else
			{
				IsSynchronized = false;
				double[] Spark = new double[500];
				for (int i = 0; i < 500; i++)
				{
					int Index = (int)TimeScale * (i - 250) + 24999;
					Spark[i] = Scale * (SparkData[Index] - 2047.0) + 2047.5;
				}
				Spark[250] -= Scale * (600.0 + 600.0 * Rnd.NextDouble());
				double[] SparkWide = new double[2000];
				for (int i = 0; i < SparkWide.Length; i++)
				{
					if (i > 749 && i < 1250)
					{
						SparkWide[i] = Spark[i - 750];
					}
					else
					{
						SparkWide[i] = 2047.5;
					}
				}
				int ShiftA = Rnd.Next(1500);
				int ShiftB = Rnd.Next(1500);
				int ShiftC = Rnd.Next(1500);
				int ShiftD = Rnd.Next(1500);
				for (int i = 0; i < 500; i++)
				{
					SignalA[i] = SparkWide[i + ShiftA];
					SignalB[i] = SparkWide[i + ShiftB];
					SignalC[i] = SparkWide[i + ShiftC];
					SignalD[i] = SparkWide[i + ShiftD];
				}
			}
			#endregion

			#region Шум
			double[] Flicker = LowPassFilterBiDir(FlickerRNG(2000), 1.0, 0.01);
			double[] NoiseA = new double[500];
			double[] NoiseB = new double[500];
			double[] NoiseC = new double[500];
			double[] NoiseD = new double[500];
			for (int i = 0; i < 500; i++)
			{
				NoiseA[i] = Scale * Flicker[i];
				NoiseB[i] = Scale * Flicker[i + 500];
				NoiseC[i] = Scale * Flicker[i + 1000];
				NoiseD[i] = Scale * Flicker[i + 1500];
			}
			double SpreadA = 0.01 * Rnd.NextDouble() + 0.995;
			double SpreadB = 0.01 * Rnd.NextDouble() + 0.995;
			double SpreadC = 0.01 * Rnd.NextDouble() + 0.995;
			double SpreadD = 0.01 * Rnd.NextDouble() + 0.995;
			#endregion

			#region Размещение данных в буфере TX
			for (int i = 0; i < 500; i++)
			{
				double ValueA = SpreadA * SignalA[i] + 5.0 * NoiseA[i];
				double ValueB = SpreadB * SignalB[i] + 5.0 * NoiseB[i];
				double ValueC = SpreadC * SignalC[i] + 5.0 * NoiseC[i];
				double ValueD = SpreadD * SignalD[i] + 5.0 * NoiseD[i];
				if (i == PretriggerPoints && IsSynchronized)
				{
					if (IsFrontA)
					{
						ValueA -= 100.0 * Scale * Rnd.NextDouble();
						ValueB -= 100.0 * Scale * Rnd.NextDouble();
						ValueC -= 100.0 * Scale * Rnd.NextDouble();
						ValueD -= 100.0 * Scale * Rnd.NextDouble();
					}
					else
					{
						ValueA -= Scale * (600.0 + 600.0 * Rnd.NextDouble());
						ValueB -= Scale * (600.0 + 600.0 * Rnd.NextDouble());
						ValueC -= Scale * (600.0 + 600.0 * Rnd.NextDouble());
						ValueD -= Scale * (600.0 + 600.0 * Rnd.NextDouble());
					}
				}
				if (i > PretriggerPoints && i < PretriggerPoints + 1000 / (int)TimeScale)
				{
					ValueA += 10.0 * Scale * NoiseA[i];
					ValueB += 10.0 * Scale * NoiseB[i];
					ValueC += 10.0 * Scale * NoiseC[i];
					ValueD += 10.0 * Scale * NoiseD[i];
				}
				//каналы C и D - искра обратной полярности
				ValueC = 2047.5 - ValueC + 2047.5;
				// Like the line above, this reflects around 2047.5, so a dip to 1500 becomes a
				// peak at 2595.
				ValueD = 2047.5 - ValueD + 2047.5;
				int TA = (int)Math.Round(ValueA);
				int TB = (int)Math.Round(ValueB);
				int TC = (int)Math.Round(ValueC);
				int TD = (int)Math.Round(ValueD);

				if (TA < 0) TA = 0;
				if (TB < 0) TB = 0;
				if (TC < 0) TC = 0;
				if (TD < 0) TD = 0;
				if (TA > 4095) TA = 4095;
				if (TB > 4095) TB = 4095;
				if (TC > 4095) TC = 4095;
				if (TD > 4095) TD = 4095;

				BufferTX[0x0060 + 8 * i + 0] = (byte)TA;
				BufferTX[0x0060 + 8 * i + 1] = (byte)((TA) >> 8);
				BufferTX[0x0060 + 8 * i + 2] = (byte)TB;
				BufferTX[0x0060 + 8 * i + 3] = (byte)((TB) >> 8);
				BufferTX[0x0060 + 8 * i + 4] = (byte)TC;
				BufferTX[0x0060 + 8 * i + 5] = (byte)((TC) >> 8);
				BufferTX[0x0060 + 8 * i + 6] = (byte)TD;
				BufferTX[0x0060 + 8 * i + 7] = (byte)((TD) >> 8);
			}
			#endregion

			#region Период искрообразования
			// Divides by twice the random integer; 850 gives 5082353.
			int Period = (int)Math.Round(8.64e9 / (2.0 * Rnd.Next(840, 870)));
			BufferTX[24] = (byte)Period;
			BufferTX[25] = (byte)(Period >> 8);
			BufferTX[26] = (byte)(Period >> 16);
			BufferTX[27] = (byte)(Period >> 24);
			#endregion
		}
		#endregion

		#region Методы для индивидуальных катушек
		/// <summary>
		/// Opcode 13 uses the same generator without mirroring; its pacing table gives 100 ms for
		/// codes 13 and 14 and 200 ms for 15.
		/// </summary>
		private void CoilOnPlug()
		{
			CoilOnPlugABCD();
			int SleepTime;
			switch (BufferRX[6])
			{
				case 10: SleepTime = 50; break;
				case 11: SleepTime = 50; break;
				case 12: SleepTime = 50; break;
				case 13: SleepTime = 100; break;
				case 14: SleepTime = 100; break;
				case 15: SleepTime = 200; break;
				default: SleepTime = 50; break;
			}
			Thread.Sleep(SleepTime);
		}
		/// <summary>
		/// All four channels share the spark's shape and polarity; like WastedSparkABCD, it leaves
		/// BufferTX[6] untouched.
		/// </summary>
		private void CoilOnPlugABCD()
		{
			double Scale = 0.05 * GainA;
			double[] SignalA = new double[500];
			double[] SignalB = new double[500];
			double[] SignalC = new double[500];
			double[] SignalD = new double[500];
			bool IsSynchronized;

			#region Формирование искровых сигналов
			if (SyncY > 2047.5 && SyncY < 2047.5 + Scale * 1200.0)
			{
				IsSynchronized = true;
				for (int i = 0; i < 500; i++)
				{
					int Index = (int)TimeScale * (i - PretriggerPoints) + 24999;
					SignalA[i] = Scale * (SparkData[Index] - 2047.0) + 2047.5;
					SignalB[i] = SignalA[i];
					SignalC[i] = SignalA[i];
					SignalD[i] = SignalA[i];
				}
			}
			else
			{
				IsSynchronized = false;
				double[] Spark = new double[500];
				for (int i = 0; i < 500; i++)
				{
					int Index = (int)TimeScale * (i - 250) + 24999;
					Spark[i] = Scale * (SparkData[Index] - 2047.0) + 2047.5;
				}
				Spark[250] -= Scale * (600.0 + 600.0 * Rnd.NextDouble());
				double[] SparkWide = new double[2000];
				for (int i = 0; i < SparkWide.Length; i++)
				{
					if (i > 749 && i < 1250)
					{
						SparkWide[i] = Spark[i - 750];
					}
					else
					{
						SparkWide[i] = 2047.5;
					}
				}
				int ShiftA = Rnd.Next(1500);
				int ShiftB = Rnd.Next(1500);
				int ShiftC = Rnd.Next(1500);
				int ShiftD = Rnd.Next(1500);
				for (int i = 0; i < 500; i++)
				{
					SignalA[i] = SparkWide[i + ShiftA];
					SignalB[i] = SparkWide[i + ShiftB];
					SignalC[i] = SparkWide[i + ShiftC];
					SignalD[i] = SparkWide[i + ShiftD];
				}
			}
			#endregion

			#region Шум
			double[] Flicker = LowPassFilterBiDir(FlickerRNG(2000), 1.0, 0.01);
			double[] NoiseA = new double[500];
			double[] NoiseB = new double[500];
			double[] NoiseC = new double[500];
			double[] NoiseD = new double[500];
			for (int i = 0; i < 500; i++)
			{
				NoiseA[i] = Scale * Flicker[i];
				NoiseB[i] = Scale * Flicker[i + 500];
				NoiseC[i] = Scale * Flicker[i + 1000];
				NoiseD[i] = Scale * Flicker[i + 1500];
			}
			double SpreadA = 0.01 * Rnd.NextDouble() + 0.995;
			double SpreadB = 0.01 * Rnd.NextDouble() + 0.995;
			double SpreadC = 0.01 * Rnd.NextDouble() + 0.995;
			double SpreadD = 0.01 * Rnd.NextDouble() + 0.995;
			#endregion

			#region Размещение данных в буфере TX
			for (int i = 0; i < 500; i++)
			{
				double ValueA = SpreadA * SignalA[i] + 5.0 * NoiseA[i];
				double ValueB = SpreadB * SignalB[i] + 5.0 * NoiseB[i];
				double ValueC = SpreadC * SignalC[i] + 5.0 * NoiseC[i];
				double ValueD = SpreadD * SignalD[i] + 5.0 * NoiseD[i];
				if (i == PretriggerPoints && IsSynchronized)
				{
					if (IsFrontA)
					{
						ValueA -= 100.0 * Scale * Rnd.NextDouble();
						ValueB -= 100.0 * Scale * Rnd.NextDouble();
						ValueC -= 100.0 * Scale * Rnd.NextDouble();
						ValueD -= 100.0 * Scale * Rnd.NextDouble();
					}
					else
					{
						ValueA -= Scale * (600.0 + 600.0 * Rnd.NextDouble());
						ValueB -= Scale * (600.0 + 600.0 * Rnd.NextDouble());
						ValueC -= Scale * (600.0 + 600.0 * Rnd.NextDouble());
						ValueD -= Scale * (600.0 + 600.0 * Rnd.NextDouble());
					}
				}
				if (i > PretriggerPoints && i < PretriggerPoints + 1000 / (int)TimeScale)
				{
					ValueA += 10.0 * Scale * NoiseA[i];
					ValueB += 10.0 * Scale * NoiseB[i];
					ValueC += 10.0 * Scale * NoiseC[i];
					ValueD += 10.0 * Scale * NoiseD[i];
				}
				int TA = (int)Math.Round(ValueA);
				int TB = (int)Math.Round(ValueB);
				int TC = (int)Math.Round(ValueC);
				int TD = (int)Math.Round(ValueD);

				if (TA < 0) TA = 0;
				if (TB < 0) TB = 0;
				if (TC < 0) TC = 0;
				if (TD < 0) TD = 0;
				if (TA > 4095) TA = 4095;
				if (TB > 4095) TB = 4095;
				if (TC > 4095) TC = 4095;
				if (TD > 4095) TD = 4095;

				BufferTX[0x0060 + 8 * i + 0] = (byte)TA;
				BufferTX[0x0060 + 8 * i + 1] = (byte)((TA) >> 8);
				BufferTX[0x0060 + 8 * i + 2] = (byte)TB;
				BufferTX[0x0060 + 8 * i + 3] = (byte)((TB) >> 8);
				BufferTX[0x0060 + 8 * i + 4] = (byte)TC;
				BufferTX[0x0060 + 8 * i + 5] = (byte)((TC) >> 8);
				BufferTX[0x0060 + 8 * i + 6] = (byte)TD;
				BufferTX[0x0060 + 8 * i + 7] = (byte)((TD) >> 8);
			}
			#endregion

			#region Период искрообразования
			// Divides by the random integer alone; 850 gives 10164706, and the largest value,
			// 10285714 at 840, fits easily in the four bytes.
			int Period = (int)Math.Round(8.64e9 / Rnd.Next(840, 870));
			BufferTX[24] = (byte)Period;
			BufferTX[25] = (byte)(Period >> 8);
			BufferTX[26] = (byte)(Period >> 16);
			BufferTX[27] = (byte)(Period >> 24);
			#endregion
		}
		#endregion

		#region Общие вспомогательные методы
		//предназначен для явного расчета среднего значения всех элементов массива
		private double Mean(double[] vData)
		{
			// A plain sum divided by the length; an empty array gives 0.0/0, which is NaN, rather
			// than an exception.
			double Sum = 0;
			for (int i = 0; i < vData.Length; i++)
			{
				Sum += vData[i];
			}
			return Sum / vData.Length;
		}

		//создает массив фликкер-шума
		private double[] FlickerRNG(int length)
		{
			// Fewer than two points return an empty array, so callers that index the result need a
			// length of at least 2.
			if (length < 2)
			{
				return new double[0];
			}
			// Uses one generator per bit of the index: length 2000 gives m = 11 and L = 2048, and
			// 100000 gives m = 17 and L = 131072. Only length values are produced.
			int m = (int)(Math.Ceiling(Math.Log(length, 2)));

			int L = (int)(Math.Pow(2, m));

			double[] vFlicker = new double[length];
			int a = 0;
			int a1 = 0;
			// A local Random seeded from the clock shadows the field Rnd, so the shared generator
			// is not advanced here.
			Random Rnd = new Random((int)DateTime.Now.Ticks);
			double[] TempF = new double[m];
			for (int i = 0; i < TempF.Length; i++)
			{
				TempF[i] = Rnd.NextDouble() - 0.5;
				// Point 0 is the sum of m fresh values in [−0.5, 0.5), so every point lies within
				// ±m/2.
				vFlicker[0] += TempF[i];
			}
			for (int k = 1; k < L; k++)
			{
				a = k;
				// Generator i is redrawn whenever bit i differs between k − 1 and k, so generator
				// 0 changes every step and generator i every 2^i steps. For example, at k = 4 (100
				// from 011) bits 0, 1 and 2 all change.
				int Xor = a ^ a1;
				for (int i = 0; i < TempF.Length; i++)
				{
					if ((Xor >> i & 1) == 1)
					{
						TempF[i] = Rnd.NextDouble() - 0.5;
					}
					vFlicker[k] += TempF[i];
				}
				a1 = a;

				// Stops once the last requested point is filled, so k never indexes past vFlicker.
				if (k == length - 1)
				{
					break;
				}
			}

			return vFlicker;
		}

		//фильтрует верхние частоты
		private double[] LowPassFilter(double[] vData, double deltaT, double fcorn)
		{
			// First-order recursion y[i] = c·x[i] + (1 − c)·y[i−1], started at x[0]; deltaT 1 with
			// fcorn 0.08 gives c ≈ 0.335. The input needs at least one element.
			double c = 2 * Math.PI * deltaT * fcorn / (1 + 2 * Math.PI * deltaT * fcorn);

			double[] tempVlowpass = new double[vData.Length];
			tempVlowpass[0] = vData[0];


			for (int i = 1; i < vData.Length; i++)
			{
				tempVlowpass[i] = c * vData[i] + (1.0 - c) * tempVlowpass[i - 1];
			}
			return tempVlowpass;
		}

		/// <summary>
		/// Runs the one-pole recursion forward, reverses the result, runs it again and reverses
		/// back, so the lags of the two passes cancel and edges are not shifted. It returns a new
		/// array and leaves vData unchanged.
		/// </summary>
		private double[] LowPassFilterBiDir(double[] vData, double deltaT, double fcorn)
		{
			// c differs from LowPassFilter only in the denominator's constant: fcorn 0.005 gives c
			// ≈ 0.0465 and 0.08 gives ≈ 0.438. The input needs at least one element.
			double c = 2 * Math.PI * deltaT * fcorn / (2 * Math.PI * deltaT * fcorn + 0.64359425291);

			double[] vFiltered = new double[vData.Length];
			double[] tempVlowpass = new double[vData.Length];

			tempVlowpass[0] = vData[0];
			for (int i = 1; i < vData.Length; i++)
			{
				tempVlowpass[i] = c * vData[i] + (1.0 - c) * tempVlowpass[i - 1];
			}

			for (int i = 0; i < vData.Length; i++)
			{
				vFiltered[i] = tempVlowpass[vData.Length - 1 - i];
			}

			// The second pass starts from the first reversed value, which is the last value of the
			// forward pass.
			tempVlowpass[0] = vFiltered[0];
			for (int i = 1; i < vData.Length; i++)
			{
				tempVlowpass[i] = c * vFiltered[i] + (1.0 - c) * tempVlowpass[i - 1];
			}

			for (int i = 0; i < vData.Length; i++)
			{
				vFiltered[i] = tempVlowpass[vData.Length - 1 - i];
			}

			return vFiltered;
		}

		//очищает сигнал от постоянной составляющей
		private double[] HighPassFilter(double[] vData, double deltaT, double fcorn)
		{
			// One-pole recursion y[i] = C·(y[i−1] + x[i] − x[i−1]), started at x[0], so the output
			// begins at the input level and decays toward 0. deltaT 0.001 with fcorn 1.5915 gives
			// C ≈ 0.990, a decay of about 1% per point.
			double tempC = 1.0 / (1.0 + 2.0 * Math.PI * deltaT * fcorn);

			double[] tempVhighpass = new double[vData.Length];

			tempVhighpass[0] = vData[0];
			for (int i = 1; i < vData.Length; i++)
			{
				tempVhighpass[i] = tempC * (tempVhighpass[i - 1] + vData[i] - vData[i - 1]);
			}

			return tempVhighpass;
		}
		//Тест
		private void WriteData(double[] vData)
		{
			try
			{
				// Writes one value per line to Results.txt in the current directory, replacing any
				// existing file, in scientific notation 15 characters wide with 8 decimals. Any
				// exception is caught and dropped, so a failed write leaves no trace.
				using (StreamWriter sw = new StreamWriter(File.Open("Results.txt", FileMode.Create, FileAccess.Write)))
				{
					for (int i = 0; i < vData.Length; i++)
					{
						sw.WriteLine("{0,15:0.00000000e+00}", vData[i]);
					}
				}
			}
			catch (Exception)
			{

			}
		}
		private void WriteData(int[] vData)
		{
			try
			{
				// Same file and handling as the double overload, with each value right-aligned in
				// 4 characters, so whichever overload runs last decides the file's content.
				using (StreamWriter sw = new StreamWriter(File.Open("Results.txt", FileMode.Create, FileAccess.Write)))
				{
					for (int i = 0; i < vData.Length; i++)
					{
						sw.WriteLine("{0,4:###0}", vData[i]);
					}
				}
			}
			catch (Exception)
			{

			}
		}
		#endregion

		#endregion
	}
}
