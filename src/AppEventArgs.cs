/*
 * Declares the event handler delegates that components use to publish typed notifications, such as
 * device, I/O, signal, trigger, view and measurement changes, and start/stop and undo/redo clicks.
 * Every delegate has the same shape: the raising object plus an argument object whose type is
 * named after the delegate.
 */
namespace IXVOTIX
{
   using System;

   /// <summary>
   /// A handler for any of these delegates runs on whichever thread raises the event, so a
   /// subscriber that touches controls must make sure it runs on the UI thread.
   /// </summary>
   public delegate void DeviceChangedEventHandler(Object sender, DeviceChangedEventArgs e);
   public delegate void DeviceCheckedEventHandler(Object sender, DeviceCheckedEventArgs e);
   public delegate void IoDataReceivedEventHandler(Object sender, IoDataReceivedEventArgs e);
   public delegate void IoCancelledEventHandler(Object sender, IoCancelledEventArgs e);
   public delegate void SignalChangedEventHandler(Object sender, SignalChangedEventArgs e);
   public delegate void TimeChangedEventHandler(Object sender, TimeChangedEventArgs e);
   public delegate void TriggerChangedEventHandler(Object sender, TriggerChangedEventArgs e);
   public delegate void ViewChangedEventHandler(Object sender, ViewChangedEventArgs e);
   public delegate void SynchroChangedEventHandler(Object sender, SynchroChangedEventArgs e);
   public delegate void CouplingChangedEventHandler(Object sender, CouplingChangedEventArgs e);
   public delegate void FlowChangedEventHandler(Object sender, FlowChangedEventArgs e);
   public delegate void ActiveChangedEventHandler(Object sender, ActiveChangedEventArgs e);
   public delegate void InvertChangedEventHandler(Object sender, InvertChangedEventArgs e);
   public delegate void StartStopClickEventHandler(Object sender, StartStopClickEventArgs e);
   public delegate void MeasurementDataEventHandler(Object sender, MeasurementDataEventArgs e);
   public delegate void UndoRedoClickEventHandler(Object sender, UndoRedoClickEventArgs e);
}
