/*
 * Defines nine named modes; Oscilloscope is value zero, so it is the default.
 */
namespace IXVOTIX
{
    public enum WorkingMode
    {
        Oscilloscope,
        Stream,
        SlowVariable,
        Multimeter,
        Sparkscope,
        Distributor,
        DIS_WastedSpark,
        DI_CoilOnPlug,
        Calibration
    }
}
