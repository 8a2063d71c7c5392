using System;
using System.Drawing;
using System.Windows.Forms;

namespace IXVOTIX
{
    /// <summary>
    /// Undo/redo strip of the tools panels. It counts the packets stored in AppSignalManager's
    /// history (100 slots, 0 oldest) and, once a measurement has stopped, steps through them.
    /// Each step raises UndoRedoClick with the slot to show.
    /// </summary>
    public class UndoRedoPanel : Panel
    {
        // Number of packets the history of AppSignalManager keeps
        private const int CAPACITY = 100;

        private Button ButtonUndo = new Button();
        private Button ButtonRedo = new Button();
        private int Count;        // Packets stored since the last reset
        private int Index;        // Slot shown now
        private bool IsStopped;   // Navigation is allowed only after a normal stop

        public delegate void UndoRedoClickEventHandler(object sender, UndoRedoClickEventArgs e);
        public event UndoRedoClickEventHandler UndoRedoClick;

        public class UndoRedoClickEventArgs : EventArgs
        {
            public readonly int Index;
            public UndoRedoClickEventArgs(int index)
            {
                Index = index;
            }
        }

        public UndoRedoPanel()
        {
            ToolTip toolTip = new ToolTip();
            ButtonUndo.Image = new Bitmap(typeof(UndoRedoPanel), "Pictures.LeftArrow.png");
            ButtonUndo.Size = new Size(36, 36);
            ButtonUndo.Location = new Point(0, 0);
            ButtonUndo.Click += (sender, e) => Go(Index - 1);
            ButtonUndo.MouseEnter += (sender, e) => { toolTip.SetToolTip(ButtonUndo, AppStrings.SignalCollectorButtonUndoTtText); };
            ButtonUndo.MouseLeave += (sender, e) => { toolTip.SetToolTip(ButtonUndo, null); };

            ButtonRedo.Image = new Bitmap(typeof(UndoRedoPanel), "Pictures.RightArrow.png");
            ButtonRedo.Size = new Size(36, 36);
            ButtonRedo.Location = new Point(ButtonUndo.Right + 2, 0);
            ButtonRedo.Click += (sender, e) => Go(Index + 1);
            ButtonRedo.MouseEnter += (sender, e) => { toolTip.SetToolTip(ButtonRedo, AppStrings.SignalCollectorButtonRedoTtText); };
            ButtonRedo.MouseLeave += (sender, e) => { toolTip.SetToolTip(ButtonRedo, null); };

            Size = new Size(ButtonRedo.Right, 36);
            Controls.Add(ButtonUndo);
            Controls.Add(ButtonRedo);
            Reset();
        }

        // Forgets the history: a new measurement starts
        public void Reset()
        {
            Count = 0;
            Index = -1;
            IsStopped = false;
            UpdateButtons();
        }

        // One more packet is stored; replays after a stop do not count
        public void IncreaseIndex()
        {
            if (IsStopped)
                return;
            if (Count < CAPACITY)
                Count++;
            Index = Count - 1;
        }

        // The measurement has stopped: the history can be browsed
        public void SetStop()
        {
            IsStopped = true;
            UpdateButtons();
        }

        public void GoToFirst()
        {
            Go(0);
        }

        public void GoToLast()
        {
            Go(Count - 1);
        }

        public void ButtonUndoPerformClick()
        {
            ButtonUndo.PerformClick();
        }

        public void ButtonRedoPerformClick()
        {
            ButtonRedo.PerformClick();
        }

        // Shows the given slot if it holds a packet and differs from the one shown
        private void Go(int index)
        {
            if (!IsStopped || index < 0 || index >= Count || index == Index)
                return;
            Index = index;
            UpdateButtons();
            if (UndoRedoClick != null)
                UndoRedoClick(this, new UndoRedoClickEventArgs(Index));
        }

        private void UpdateButtons()
        {
            ButtonUndo.Enabled = IsStopped && Index > 0;
            ButtonRedo.Enabled = IsStopped && Index < Count - 1;
        }
    }
}
