/*
 * Carries four trigger levels, a pretrigger value and a stacked-markers flag as an event payload
 * whose readonly fields are set once by one of two constructors.
 */
using System;

namespace IXVOTIX {
    public class TriggerChangedEventArgs : EventArgs {

        public readonly bool IsMarkersStacked;
        public readonly double LevelA;
        public readonly double LevelB;
        public readonly double LevelC;
        public readonly double LevelD;
        public readonly double Pretrigger;

        /// <summary>
        /// Sets IsMarkersStacked to true, so callers that leave out the flag get stacked markers.
        /// </summary>
        public TriggerChangedEventArgs(double levelA, double levelB, double levelC, double levelD, double pretrigger) {
            this.IsMarkersStacked = true;
            this.LevelA = levelA;
            this.LevelB = levelB;
            this.LevelC = levelC;
            this.LevelD = levelD;
            this.Pretrigger = pretrigger;
        }

        /// <summary>
        /// Takes the stacked-markers flag from the caller and otherwise matches the other
        /// constructor.
        /// </summary>
        public TriggerChangedEventArgs(bool isMarkersStacked, double levelA, double levelB, double levelC, double levelD, double pretrigger) {
            this.IsMarkersStacked = isMarkersStacked;
            this.LevelA = levelA;
            this.LevelB = levelB;
            this.LevelC = levelC;
            this.LevelD = levelD;
            this.Pretrigger = pretrigger;
        }
    }
}
