/*
 * Event argument classes that carry panel settings from the control and tools panels to the
 * graphics views. Each constructor only copies its parameters into public readonly fields, so the
 * arguments cannot change after they are raised. Per-channel settings always come as a complete
 * A..D set, so a handler replaces the whole state of that setting at once.
 */
using System;

namespace IXVOTIX
{
    // Holds the new time base index
    public class TimeChangedEventArgs : EventArgs
    {
        /// <summary>
        /// PanelGraphicsIgnition.SetTime stores this value and uses it as an index into its
        /// six-entry span table (1, 2, 5, 10, 20, 50 ms) when it paints. Ignition panels therefore
        /// send 0..5; for example, 3 is a 10 ms screen.
        /// </summary>
        public readonly int TimeIndex;
        public TimeChangedEventArgs(int timeIndex)
        {
            this.TimeIndex = timeIndex;
        }
    }

    // Holds the range index and signal mode of every channel
    public class SignalChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Each index picks a column in the row of PanelGraphicsBase's full-scale table that
        /// belongs to the same channel's mode. For example, a mode with integer value 0 and index 3
        /// gives a full scale of 2. The rows hold 8, 8, 8, 5, 4, 4 and 5 entries, so the valid
        /// index range depends on the mode.
        /// </summary>
        public readonly int IndexA;
        public readonly int IndexB;
        public readonly int IndexC;
        public readonly int IndexD;
        public readonly SignalMode ModeA;
        public readonly SignalMode ModeB;
        public readonly SignalMode ModeC;
        public readonly SignalMode ModeD;
        /// <summary>
        /// SetSignal reads the four index/mode pairs, sets each channel's full scale, and repaints.
        /// The trace is then scaled so that this full scale is at the top of the grid.
        /// </summary>
        public SignalChangedEventArgs(int indexA, int indexB, int indexC, int indexD,
            SignalMode modeA, SignalMode modeB, SignalMode modeC, SignalMode modeD)
        {
            this.IndexA = indexA;
            this.IndexB = indexB;
            this.IndexC = indexC;
            this.IndexD = indexD;
            this.ModeA = modeA;
            this.ModeB = modeB;
            this.ModeC = modeC;
            this.ModeD = modeD;
        }
    }

    // Holds which channels are switched on
    public class ActiveChangedEventArgs : EventArgs
    {
        /// <summary>
        /// SetActive copies the four flags into a new array. PanelGraphicsBase's full-screen
        /// DrawTraces skips any channel whose flag is false.
        /// </summary>
        public readonly bool IsActiveA;
        public readonly bool IsActiveB;
        public readonly bool IsActiveC;
        public readonly bool IsActiveD;
        public ActiveChangedEventArgs(bool isActiveA, bool isActiveB, bool isActiveC, bool isActiveD)
        {
            this.IsActiveA = isActiveA;
            this.IsActiveB = isActiveB;
            this.IsActiveC = isActiveC;
            this.IsActiveD = isActiveD;
        }
    }

    // Holds the coupling of every channel: true is DC, false is AC
    public class CouplingChangedEventArgs : EventArgs
    {
        public readonly bool IsDC_A;
        public readonly bool IsDC_B;
        public readonly bool IsDC_C;
        public readonly bool IsDC_D;
        public CouplingChangedEventArgs(bool isDC_A, bool isDC_B, bool isDC_C, bool isDC_D)
        {
            this.IsDC_A = isDC_A;
            this.IsDC_B = isDC_B;
            this.IsDC_C = isDC_C;
            this.IsDC_D = isDC_D;
        }
    }

    // Holds which channels are shown inverted
    public class InvertChangedEventArgs : EventArgs
    {
        /// <summary>
        /// SetInvert copies the four flags into a new array. An inverted trace is flipped about the
        /// centre line. When the inverted channel is the trigger channel, the level marker is drawn
        /// mirrored, and Shift+Up/Down move the level the other way.
        /// </summary>
        public readonly bool IsInvertedA;
        public readonly bool IsInvertedB;
        public readonly bool IsInvertedC;
        public readonly bool IsInvertedD;
        public InvertChangedEventArgs(bool isInvertedA, bool isInvertedB, bool isInvertedC, bool isInvertedD)
        {
            this.IsInvertedA = isInvertedA;
            this.IsInvertedB = isInvertedB;
            this.IsInvertedC = isInvertedC;
            this.IsInvertedD = isInvertedD;
        }
    }

    // Holds the whole trigger setting
    public class SynchroChangedEventArgs : EventArgs
    {
        /// <summary>
        /// SetSynchro in the graphics views reads Channel from these fields. Channel selects which
        /// channel's colour and inversion the level marker uses. With SynchroChannel.None the level
        /// marker is neither drawn nor draggable, and only the trigger point marker remains.
        /// </summary>
        public readonly SynchroMode Mode;
        public readonly SynchroChannel Channel;
        public readonly bool IsFrontA;
        public readonly bool IsFrontB;
        public readonly bool IsFrontC;
        public readonly bool IsFrontD;
        public readonly double Holdoff;
        public readonly double Wait;
        public SynchroChangedEventArgs(SynchroMode mode, SynchroChannel channel,
            bool isFrontA, bool isFrontB, bool isFrontC, bool isFrontD, double holdoff, double wait)
        {
            this.Mode = mode;
            this.Channel = channel;
            this.IsFrontA = isFrontA;
            this.IsFrontB = isFrontB;
            this.IsFrontC = isFrontC;
            this.IsFrontD = isFrontD;
            this.Holdoff = holdoff;
            this.Wait = wait;
        }
    }

    // Holds the new state of the Start/Stop button: true is started
    public class StartStopClickEventArgs : EventArgs
    {
        public readonly bool IsStarted;
        public StartStopClickEventArgs(bool isStarted)
        {
            this.IsStarted = isStarted;
        }
    }

    // Holds the slot of the signal history to show
    public class UndoRedoClickEventArgs : EventArgs
    {
        public readonly int Index;
        public UndoRedoClickEventArgs(int index)
        {
            this.Index = index;
        }
    }

    // Holds the cylinder view of the ignition modes
    public class ViewChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The ignition views treat any mode at or after Single1 as a single-cylinder view and
        /// compute the cylinder as the offset from Single1. Parade, Raster and Overlay must
        /// therefore come before Single1, and the Single modes must stay in cylinder order.
        /// </summary>
        public readonly CylViewMode Mode;
        public ViewChangedEventArgs(CylViewMode mode)
        {
            this.Mode = mode;
        }
    }

    // Holds the stream display: true is flow, false is screens
    public class FlowChangedEventArgs : EventArgs
    {
        public readonly bool IsFlow;
        public FlowChangedEventArgs(bool isFlow)
        {
            this.IsFlow = isFlow;
        }
    }
}
