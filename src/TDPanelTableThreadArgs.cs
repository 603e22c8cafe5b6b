/*
 * Bundles an integer ID, a Break flag, a TDPanelTableThread reference and up to five untyped
 * values into one mutable object, with constructors filling the ID and the first N values in
 * order.
 */
using System;
using System.Threading;

namespace TDDrawUser 
{
    public class TDPanelTableThreadArgs
    {
        /// <summary>
        /// No constructor sets this, so it starts false, and nothing in this class reads it.
        /// </summary>
        public bool Break;
        public int ID;
        /// <summary>
        /// These are stored as Object, so readers must cast back to the stored type, and slots a
        /// constructor does not take stay null.
        /// </summary>
        public Object ValueA, ValueB, ValueC, ValueD, ValueE;
        /// <summary>
        /// No constructor sets this, so it stays null until assigned from outside.
        /// </summary>
        public TDPanelTableThread Thread;
        public TDPanelTableThreadArgs(int ID)
        {
            this.ID = ID;
        }
        public TDPanelTableThreadArgs(int ID, Object ValueA)
        {
            this.ID = ID;
            this.ValueA = ValueA;
        }
        public TDPanelTableThreadArgs(int ID, Object ValueA, Object ValueB)
        {
            this.ID = ID;
            this.ValueA = ValueA;
            this.ValueB = ValueB;
        }
        public TDPanelTableThreadArgs(int ID, Object ValueA, Object ValueB, Object ValueC)
        {
            this.ID = ID;
            this.ValueA = ValueA;
            this.ValueB = ValueB;
            this.ValueC = ValueC;
        }
        public TDPanelTableThreadArgs(int ID, Object ValueA, Object ValueB, Object ValueC, Object ValueD)
        {
            this.ID = ID;
            this.ValueA = ValueA;
            this.ValueB = ValueB;
            this.ValueC = ValueC;
            this.ValueD = ValueD;
        }
        /// <summary>
        /// Overloads fill values left to right, so the three-value form leaves ValueD and ValueE
        /// null.
        /// </summary>
        public TDPanelTableThreadArgs(int ID, Object ValueA, Object ValueB, Object ValueC, Object ValueD, Object ValueE)
        {
            this.ID = ID;
            this.ValueA = ValueA;
            this.ValueB = ValueB;
            this.ValueC = ValueC;
            this.ValueD = ValueD;
            this.ValueE = ValueE;
        }
    }
}
