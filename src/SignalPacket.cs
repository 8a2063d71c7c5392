/*
 * Holds one four-channel measurement for channels A to D: sample arrays, offsets, Oor values, an
 * RPM reading and two flags. All fields are readonly and set once in a constructor. The two
 * constructors differ only in the Oor values; the shorter one sets all four to zero.
 */
namespace IXVOTIX
{
    public class SignalPacket
    {
        public readonly bool IsValid;
        public readonly int TimeIndex;
        /// <summary>
        /// Readonly stops the array references from being reassigned, but the arrays are stored as
        /// passed, so their elements can still be changed by whoever holds them.
        /// </summary>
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
        public SignalPacket(bool isValid, int timeIndex, double[] dataA, double[] dataB, double[] dataC, double[] dataD,
            double offsetA, double offsetB, double offsetC, double offsetD, int rpm, bool isRearranged)
        {
            IsValid = isValid;
            TimeIndex = timeIndex;
            DataA = dataA;
            DataB = dataB;
            DataC = dataC;
            DataD = dataD;
            OffsetA = offsetA;
            OffsetB = offsetB;
            OffsetC = offsetC;
            OffsetD = offsetD;
            // No Oor values are supplied to this constructor, so zero is used for all four.
            OorA = 0;
            OorB = 0;
            OorC = 0;
            OorD = 0;
            RPM = rpm;
            IsRearranged = isRearranged;
        }

        public SignalPacket(bool isValid, int timeIndex,double[] dataA, double[] dataB, double[] dataC, double[] dataD, 
            double offsetA, double offsetB, double offsetC, double offsetD, int oorA, int oorB, int oorC, int oorD, int rpm, bool isRearranged)
        {
            IsValid = isValid;
            TimeIndex = timeIndex;
            DataA = dataA;
            DataB = dataB;
            DataC = dataC;
            DataD = dataD;
            OffsetA = offsetA;
            OffsetB = offsetB;
            OffsetC = offsetC;
            OffsetD = offsetD;
            // This constructor takes the Oor values from the caller; everything else is assigned
            // the same way as in the shorter one.
            OorA = oorA;
            OorB = oorB;
            OorC = oorC;
            OorD = oorD;
            RPM = rpm;
            IsRearranged = isRearranged;
        }
    }
}
