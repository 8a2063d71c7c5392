/*
 * Named value sets that the rest of the program picks from: signal modes, synchronization mode and
 * channel, cylinder view layouts, device status, hardware modification and interface language.
 */
namespace IXVOTIX
{
   using System;

   public enum SignalMode
   {
      Voltage1, Voltage10, Voltage20, Current20, Current60, Current600, Voltage10000
   }

   public enum SynchroMode
   {
      Auto, Free, Single
   }

   public enum SynchroChannel
   {
      None, A, B, C, D
   }

   public enum CylViewMode
   {
      Parade, Raster, Overlay, Single1, Single2, Single3, Single4
   }

   public enum DeviceStatus
   {
      Device2Ch, Device4Ch, DeviceDemo, None
   }

   public enum Modification
   {
      Modification2Ch, Modification4Ch
   }

   public enum Language
   {
      English, Bulgarian
   }
}
